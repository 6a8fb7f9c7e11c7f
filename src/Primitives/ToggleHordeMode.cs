/*
 * Binds a toggle to horde mode through GamemodeMessageBus. It re-reads HordeMode on enable and
 * after every main or side mission selection while enabled. Payload forwards each change through
 * InvokeOnSetHordeMode.
 */
using Core.Loading;
using Core.Settings;
using Missions;
using UI.Primitives;
using UnityEngine;

namespace UI.Primitives
{
    public class ToggleHordeMode : ToggleSubscriber
    {
        private void OnEnable()
        {
            Refresh();
            MissionMessageBus.OnSelectMission += OnSelectMission;
            MissionMessageBus.OnSelectSideMission += OnSelectSideMission;
        }

        private void OnDisable()
        {
            MissionMessageBus.OnSelectMission -= OnSelectMission;
            MissionMessageBus.OnSelectSideMission -= OnSelectSideMission;
        }

        private void OnSelectMission(Mission _)
        {
            Refresh();
        }

        private void OnSelectSideMission(SideMission _)
        {
            Refresh();
        }

        private void Refresh()
        {
            // Refresh skips its work while no toggle is assigned.
            if (toggle == null) return;

            // The toggle stays interactive only while currentLevel is at most 999; at 1000 it is
            // locked but still shows the current mode.
            toggle.interactable = PlayerPreferences.currentLevel <= 999;
            toggle.isOn = GamemodeMessageBus.HordeMode;
        }

        protected override void Payload(bool isOn)
        {
            GamemodeMessageBus.InvokeOnSetHordeMode(isOn);
        }
    }
}
