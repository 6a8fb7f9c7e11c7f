/*
 * Button for one main mission on the mission map. On enable it works out whether the mission is
 * unlocked or force-unlocked and sets interactability and the locked or unlocked art. A press
 * broadcasts its mission as selected. Because it listens from Awake until OnDestroy, every button
 * reacts to each selection, showing the selected mark only when the broadcast mission is its own
 * and clearing it on any side mission selection.
 */
using Core.Loading;
using Missions;
using UI.Primitives;
using UnityEngine.UI;


using UnityEngine;

namespace UI
{
    public class MissionButton : ButtonSubscriber
    {
        [SerializeField] private Mission mission;
        [SerializeField] private GameObject lockedImage;
        [SerializeField] private GameObject unlockedImage;
        [SerializeField] private GameObject selectedImage;
        [SerializeField] private Image icon;
        [SerializeField] private bool autoUnlockMission = false;
        private bool unlocked = false;

        protected override void Awake()
        {
            base.Awake();
            MissionMessageBus.OnSelectMission += OnSelectMission;
            MissionMessageBus.OnSelectSideMission += OnSelectSideMission;
        }

        private void OnEnable()
        {
            if (mission)
            {
                // With no mission assigned, unlocked keeps its earlier value, which is false on
                // first enable.
                unlocked = mission.isUnlocked || autoUnlockMission;
                icon.sprite = mission.icon;
            }

            button.interactable = unlocked;
            lockedImage.SetActive(!unlocked);
            unlockedImage.SetActive(unlocked);

            // Shows the selected mark when the mission's unlock index equals the saved current
            // level, for example index 3 with current level 3.
            if (unlocked && mission.unlockIndex == PlayerPreferences.currentLevel)
            {
                selectedImage.SetActive(true);
            }
        }

        private void OnDestroy()
        {
            MissionMessageBus.OnSelectMission -= OnSelectMission;
            MissionMessageBus.OnSelectSideMission -= OnSelectSideMission;
        }

        protected override void Payload()
        {
            MissionMessageBus.InvokeOnSelectMission(mission);
        }

        private void OnSelectMission(Mission _mission)
        {
            bool isSelected = mission == _mission;
            OnSelected(isSelected);
        }

        private void OnSelectSideMission(SideMission sideMission)
        {
            OnSelected(false);
        }

        /// <summary>
        /// Alongside the mark, the target graphic is tinted with the button's highlighted colour
        /// when selected and its normal colour otherwise.
        /// </summary>
        private void OnSelected(bool selected = true)
        {
            selectedImage.SetActive(selected);

            if (selected)
            {
                button.targetGraphic.color = button.colors.highlightedColor;
            } else
            {
                button.targetGraphic.color = button.colors.normalColor;
            }
        }
    }
}
