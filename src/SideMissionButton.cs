/*
 * Button for one side mission location on the map. On Awake and on each reroll event it decides
 * whether to appear: the location must be available and a random draw must fall under the holder's
 * spawn chance. If both hold, it picks a random side mission for the location and shows its icon.
 * A press broadcasts that side mission and marks this button selected, and any main or side
 * selection clears the mark.
 */
using Missions;
using UI.Primitives;
using UnityEngine.UI;
using UnityEngine;

namespace UI
{
    public class SideMissionButton : ButtonSubscriber
    {
        [SerializeField] private SideMissionLocation location;
        [SerializeField] private SideMissionHolder sideMissionHolder;
        [SerializeField] private GameObject selectedImage;
        [SerializeField] private Image icon;
        public SideMission sideMission;

        /// <summary>
        /// Listeners stay attached from Awake to OnDestroy, so a button hidden by a failed roll
        /// still gets later reroll events and can reappear.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            MissionMessageBus.OnRerollSideMission += RerollSideMission;
            MissionMessageBus.OnSelectSideMission += OnSelectSideMission;
            MissionMessageBus.OnSelectMission += OnSelectMission;
            RerollSideMission();
        }

        private void OnDestroy()
        {
            MissionMessageBus.OnRerollSideMission -= RerollSideMission;
            MissionMessageBus.OnSelectSideMission -= OnSelectSideMission;
            MissionMessageBus.OnSelectMission -= OnSelectMission;
        }

        protected override void Payload()
        {
            // If the broadcast reaches this button's own side mission handler, that handler clears
            // the mark; calling OnSelected(true) afterwards leaves this button selected.
            MissionMessageBus.InvokeOnSelectSideMission(sideMission);
            OnSelected(true);
        }

        private void RerollSideMission()
        {
            bool shouldSpawn = location.IsAvailable;
            // With a spawn chance of 0.3, about 30% of rolls show the button; with a chance of 0
            // it never shows.
            shouldSpawn &= sideMissionHolder.sideMissionSpawnChance > Random.Range(0f, 1f);
            gameObject.SetActive(shouldSpawn);

            if (!shouldSpawn)
            {
                return;
            }

            sideMission = sideMissionHolder.GetRandomSideMissionForLocation(location);
            icon.sprite = sideMission.setup.icon;
        }

        private void OnSelectSideMission(SideMission _)
        {
            OnSelected(false);
        }

        private void OnSelectMission(Mission _)
        {
            OnSelected(false);
        }

        private void OnSelected(bool selected = true)
        {
            selectedImage.SetActive(selected);

            if (selected)
            {
                button.targetGraphic.color = button.colors.highlightedColor;
            }
            else
            {
                button.targetGraphic.color = button.colors.normalColor;
            }
        }
    }
}
