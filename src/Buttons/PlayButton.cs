/*
 * Starts the level stored in PlayerPreferences.currentLevel when clicked, and turns itself
 * interactable or not according to the selected mission.
 */
namespace UI.Buttons
{
    using UI.Primitives;

    internal class PlayButton : ButtonSubscriber
    {
        private void OnEnable()
        {
            Missions.MissionMessageBus.OnSelectMission += OnSelectMission;
            Missions.MissionMessageBus.OnSelectSideMission += OnSelectSideMission;
        }
        private void OnDisable()
        {
            Missions.MissionMessageBus.OnSelectMission -= OnSelectMission;
            Missions.MissionMessageBus.OnSelectSideMission -= OnSelectSideMission;
        }

        protected override void Payload() => Core.Messaging.UI.UIMessageBus.InvokePlayButton(Core.Loading.PlayerPreferences.currentLevel);

        private void OnSelectMission(Missions.Mission mission)
        {
            // A main mission is playable once completedLevel reaches its unlockIndex, or whenever
            // unlockIndex is above 9999. With completedLevel 3, an unlockIndex of 3 is playable
            // and 4 is not. Side missions are always playable.
            button.interactable = mission.unlockIndex <= Core.Loading.PlayerPreferences.completedLevel ||
                mission.unlockIndex > 9999;
        }

        private void OnSelectSideMission(Missions.SideMission sideMission) => button.interactable = true;
    }
}
