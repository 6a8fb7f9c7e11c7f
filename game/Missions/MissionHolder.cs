using System.Collections.Generic;
using Core.Loading;
using UnityEngine;

namespace Missions
{
    public class MissionHolder : ScriptableObject
    {
        public List<Mission> missions = new List<Mission>();

        /// <summary>
        /// Every mission up to and including the one after the last completed level is open.
        /// </summary>
        public void LoadMissionUnlockStatus()
        {
            foreach (Mission mission in missions)
            {
                mission.isUnlocked = mission.unlockIndex <= PlayerPreferences.completedLevel;
            }
        }
    }
}
