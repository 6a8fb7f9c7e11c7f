/*
 * Keeps a briefing panel in step with the mission and game-mode selections sent over the mission
 * and game-mode message buses. While enabled, main and side mission selections rewrite the shared
 * flavor and task texts, and horde, night and elite toggles each show or hide one mode panel. On
 * enable it also reads the saved mode flags and the bus's currently selected mission, so the panel
 * is right before any event arrives. It then binds the fixed mode descriptions and flavor texts
 * from the game-mode config.
 */
using Missions;
using UnityEngine.Localization.Components;
using UnityEngine;

namespace UI
{
    public class BriefingPanel : MonoBehaviour
    {
        [SerializeField] private LocalizeStringEvent briefingText;
        [SerializeField] private LocalizeStringEvent briefingTextFlavor;
        [SerializeField] private GameObject hordeModePanel;
        [SerializeField] private GameObject nightModePanel;
        [SerializeField] private GameObject eliteModePanel;
        [SerializeField] private GamemodeConfig gamemodeConfig;
        [SerializeField] private SideMissionHolder sideMissionHolder;

        [SerializeField] private LocalizeStringEvent hordeModeText;
        [SerializeField] private LocalizeStringEvent nightModeText;
        [SerializeField] private LocalizeStringEvent eliteModeText;
        [SerializeField] private LocalizeStringEvent hordeModeTextFlavor;
        [SerializeField] private LocalizeStringEvent nightModeTextFlavor;
        [SerializeField] private LocalizeStringEvent eliteModeTextFlavor;
        private void OnEnable()
        {
            MissionMessageBus.OnSelectMission += SetMissionText;
            MissionMessageBus.OnSelectSideMission += SetSideMissionText;
            GamemodeMessageBus.OnSetHordeMode += SetHordeMode;
            GamemodeMessageBus.OnSetNightMode += SetNightMode;
            GamemodeMessageBus.OnSetEliteMode += SetEliteMode;

            // These direct calls set each mode panel from the saved preferences without waiting
            // for a toggle event.
            SetHordeMode(Core.Loading.PlayerPreferences.hordeMode);
            SetNightMode(Core.Loading.PlayerPreferences.nightMode);
            SetEliteMode(Core.Loading.PlayerPreferences.eliteMode);

            // A null selected mission is ignored by SetMissionText, so the texts keep whatever
            // they already hold.
            SetMissionText(MissionMessageBus.selectedMission);

            hordeModeText.StringReference = gamemodeConfig.descriptionHordeMode;
            nightModeText.StringReference = gamemodeConfig.descriptionNightMode;
            eliteModeText.StringReference = gamemodeConfig.descriptionEliteMode;

            hordeModeTextFlavor.StringReference = gamemodeConfig.flavorTextHordeMode;
            nightModeTextFlavor.StringReference = gamemodeConfig.flavorTextNightMode;
            eliteModeTextFlavor.StringReference = gamemodeConfig.flavorTextEliteMode;
        }

        /// <summary>
        /// Removes every handler added in OnEnable, so a disabled panel gets no bus events and
        /// re-enabling does not attach duplicates.
        /// </summary>
        private void OnDisable()
        {
            MissionMessageBus.OnSelectMission -= SetMissionText;
            MissionMessageBus.OnSelectSideMission -= SetSideMissionText;
            GamemodeMessageBus.OnSetHordeMode -= SetHordeMode;
            GamemodeMessageBus.OnSetNightMode -= SetNightMode;
            GamemodeMessageBus.OnSetEliteMode -= SetEliteMode;
        }

        private void SetMissionText(Mission mission)
        {
            if (mission == null) return;
            briefingTextFlavor.StringReference = mission.flavor;
            briefingText.StringReference = mission.task;
        }

        private void SetSideMissionText(SideMission sideMission)
        {
            if (sideMission is null) return;
            // Side missions carry no flavor of their own; it is looked up from the holder by
            // location type, while the task text is the setup description.
            briefingTextFlavor.StringReference = sideMissionHolder.GetFlavorTextForLocationType(sideMission.locationType);
            briefingText.StringReference = sideMission.setup.description;
        }

        private void SetHordeMode(bool isOn)
        {
            hordeModePanel.SetActive(isOn);
        }

        private void SetNightMode(bool isOn)
        {
            nightModePanel.SetActive(isOn);
        }

        private void SetEliteMode(bool isOn)
        {
            eliteModePanel.SetActive(isOn);
        }
    }
}
