/*
 * Drives the mission detail view. When a main or side mission is selected on the bus, it saves the
 * choice as the current level, fills the icon, name, target, description and continent texts, and
 * recomputes the reward and time labels. Main missions also point the previous and next buttons at
 * neighbouring missions in the holder's list. Side missions hide those buttons and show the
 * game-modes-locked overlay. On enable it restores the saved level and rebroadcasts that mission,
 * so every listener starts from the same selection.
 */
using Core.Loading;
using Missions;
using TMPro;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.UI;
using UnityEngine;

namespace UI
{
    public class MissionSelection : MonoBehaviour
    {
        [SerializeField] private MissionHolder missionHolder;
        [SerializeField] private MissionSelectButton decreaseMissionButton;
        [SerializeField] private MissionSelectButton increaseMissionButton;
        [SerializeField] private GamemodeConfig gamemodeConfig;
        /// <summary>
        /// Base currency reward of the selected mission, scaled by the game-mode config when the
        /// reward label is built.
        /// </summary>
        private int currentMissionReward;

        [SerializeField] private Image missionIcon;
        [SerializeField] private LocalizeStringEvent missionName;
        [SerializeField] private LocalizeStringEvent missionTarget;
        [SerializeField] private LocalizeStringEvent missionDescription;
        [SerializeField] private LocalizeStringEvent missionContinent;
        [SerializeField] private LocalizeStringEvent missionTime;
        [SerializeField] private TMP_Text missionReward;

        [SerializeField] private GameObject gamemodesLocked;
        [SerializeField] private GameObject gamemodesPanel;
        [SerializeField] private GameObject gamemodesTutorial;

        private string specialColorString = "<color=#ffd000>";
        
        /// <summary>
        /// Only horde mode highlights the time, while any of the three modes highlights the reward.
        /// </summary>
        private string TimeColorString => GamemodeMessageBus.HordeMode ? specialColorString : "";

        private void OnEnable()
        {
            MissionMessageBus.OnSelectMission += OnSelectMission;
            MissionMessageBus.OnSelectSideMission += OnSelectSideMission;
            GamemodeMessageBus.OnSetHordeMode += UpdateClearRewardAndMissionTime;
            GamemodeMessageBus.OnSetEliteMode += UpdateClearRewardAndMissionTime;
            GamemodeMessageBus.OnSetNightMode += UpdateClearRewardAndMissionTime;

            gamemodesPanel.SetActive(PlayerPreferences.areGamemodesUnlocked);
            gamemodesTutorial.SetActive(PlayerPreferences.areGamemodesUnlocked && !PlayerPreferences.hasVisitedGamemodeUnlock);

            // The unlock flags are refreshed before the selection below, because
            // SetMissionSelectButtons reads isUnlocked on the next mission.
            missionHolder.LoadMissionUnlockStatus();

            // Values above 999 are side mission ids (1000 plus location type), which cannot index
            // the main list, so the completed level is used instead.
            if (PlayerPreferences.currentLevel > 999)
            {
                PlayerPreferences.currentLevel = PlayerPreferences.completedLevel;
            }

            // Clamps to the last mission: with 5 missions and a current level of 7, index 4 is
            // selected. Going through the bus, rather than calling OnSelectMission directly,
            // updates the other subscribers too.
            MissionMessageBus.InvokeOnSelectMission(missionHolder.missions[Mathf.Min(PlayerPreferences.currentLevel, missionHolder.missions.Count - 1)]);
            UpdateClearRewardAndMissionTime(PlayerPreferences.hordeMode || PlayerPreferences.nightMode || PlayerPreferences.eliteMode);
        }

        private void OnDisable()
        {
            MissionMessageBus.OnSelectMission -= OnSelectMission;
            MissionMessageBus.OnSelectSideMission -= OnSelectSideMission;
            GamemodeMessageBus.OnSetHordeMode -= UpdateClearRewardAndMissionTime;
            GamemodeMessageBus.OnSetEliteMode -= UpdateClearRewardAndMissionTime;
            GamemodeMessageBus.OnSetNightMode -= UpdateClearRewardAndMissionTime;
        }

        /// <summary>
        /// The bool only matches the game-mode event signature and is unused. The time string gets
        /// its colour and time variables and is refreshed so the localized text re-formats. The
        /// reward label is the config's clear reward for the base value, behind the colour tag when
        /// any mode is on.
        /// </summary>
        private void UpdateClearRewardAndMissionTime (bool _ = false)
        {
            missionTime.StringReference["hordeColor"] = new StringVariable { Value = TimeColorString };
            missionTime.StringReference["time"] = new FloatVariable { Value = gamemodeConfig.GetWinTime() };
            missionTime.StringReference.RefreshString();

            bool isAnyGamemodeOn = GamemodeMessageBus.HordeMode || GamemodeMessageBus.NightMode ||GamemodeMessageBus.EliteMode;
            missionReward.text = $"{(isAnyGamemodeOn ? specialColorString : "")}{gamemodeConfig.GetClearReward(currentMissionReward).ToString()}";
        }

        private void OnSelectMission(Mission mission)
        {
            PlayerPreferences.currentLevel = mission.unlockIndex;
            currentMissionReward = mission.currencyReward;
            SetMissionDescription(mission);
            SetMissionSelectButtons(mission);
            UpdateClearRewardAndMissionTime(false);
            gamemodesLocked.SetActive(false);
        }

        private void OnSelectSideMission(SideMission sideMission)
        {
            // Side missions are saved as 1000 plus their location type, so type 2 gives 1002,
            // which keeps them apart from main mission indices.
            PlayerPreferences.currentLevel = 1000 + (int)sideMission.locationType;
            currentMissionReward = sideMission.setup.currencyReward;

            decreaseMissionButton.gameObject.SetActive(false);
            increaseMissionButton.gameObject.SetActive(false);
            gamemodesLocked.SetActive(true);

            missionIcon.sprite = sideMission.setup.icon;
            missionName.StringReference = sideMission.location.title;
            missionTarget.StringReference = sideMission.setup.target;
            missionDescription.StringReference = sideMission.setup.description;
            missionContinent.StringReference = sideMission.location.continent;
            UpdateClearRewardAndMissionTime(false);
        }

        private void SetMissionDescription(Mission mission)
        {
            missionIcon.sprite = mission.icon;
            missionName.StringReference = mission.title;
            missionTarget.StringReference = mission.target;
            missionDescription.StringReference = mission.task;
            missionContinent.StringReference = mission.continent;
        }

        private void SetMissionSelectButtons(Mission mission)
        {
            if (mission.unlockIndex > 999)
            {
                decreaseMissionButton.gameObject.SetActive(false);
                increaseMissionButton.gameObject.SetActive(false);
                return;
            }

            // With 5 missions and index 4, next stays hidden because 4 is not below 4. With index
            // 2, next shows only if mission 3 is unlocked. The bounds check runs first, so
            // missions[index + 1] is never read past the end.
            bool decreaseMissionButtonState = mission.unlockIndex > 0;
            bool increaseMissionButtonState = mission.unlockIndex < missionHolder.missions.Count - 1 && missionHolder.missions[mission.unlockIndex + 1].isUnlocked;

            decreaseMissionButton.gameObject.SetActive(decreaseMissionButtonState);
            increaseMissionButton.gameObject.SetActive(increaseMissionButtonState);

            if (decreaseMissionButtonState)
            {
                decreaseMissionButton.SetMission(missionHolder.missions[mission.unlockIndex - 1]);
            }

            if (increaseMissionButtonState)
            {
                increaseMissionButton.SetMission(missionHolder.missions[mission.unlockIndex + 1]);
            }
        }
    }
}
