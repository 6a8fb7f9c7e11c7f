/*
 * Previous or next arrow button: SetMission chooses which mission a press broadcasts and makes the
 * button interactable only if that mission is unlocked.
 */
using Missions;
using UI.Primitives;
using UnityEngine;

namespace UI
{
    public class MissionSelectButton: ButtonSubscriber
    {
        [SerializeField] private Mission mission;

        protected override void Payload()
        {
            MissionMessageBus.InvokeOnSelectMission(mission);
        }

        public void SetMission(Mission _mission)
        {
            mission = _mission;
            button.interactable = mission.isUnlocked;
        }
    }
}
