using System;

namespace Missions
{
    /// <summary>
    /// Mission choices; the last chosen main and side mission are kept for the round and its result.
    /// </summary>
    public static class MissionMessageBus
    {
        public static event Action<Mission> OnSelectMission;
        public static event Action<SideMission> OnSelectSideMission;
        public static event Action OnRerollSideMission;

        public static Mission selectedMission;
        public static SideMission selectedSideMission;

        public static void InvokeOnSelectMission(Mission mission)
        {
            selectedMission = mission;
            OnSelectMission?.Invoke(mission);
        }

        public static void InvokeOnSelectSideMission(SideMission sideMission)
        {
            selectedSideMission = sideMission;
            OnSelectSideMission?.Invoke(sideMission);
        }

        public static void InvokeOnRerollSideMission() => OnRerollSideMission?.Invoke();
    }
}
