/*
 * An asset for a side mission location. IsAvailable compares the saved completed level with
 * requiredLevel, so a requiredLevel of 3 opens once level 3 is completed.
 */
using Core.Loading;
using UnityEngine;
using UnityEngine.Localization;

namespace Missions
{
    public class SideMissionLocation : ScriptableObject
    {
        public int id;
        public LocalizedString title;
        public LocalizedString continent;
        public LocationType locationType;

        /// <summary>The completed level from which side missions appear here.</summary>
        public int requiredLevel;

        public bool IsAvailable => PlayerPreferences.completedLevel >= requiredLevel;
    }
}
