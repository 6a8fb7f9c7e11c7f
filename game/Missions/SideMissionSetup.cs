using UnityEngine;
using UnityEngine.Localization;

namespace Missions
{
    /// <summary>
    /// What a side mission asks, for locations of one type.
    /// </summary>
    public class SideMissionSetup : ScriptableObject
    {
        public int id;
        public LocationType locationType;
        public Sprite icon;
        public int currencyReward;
        public LocalizedString target;
        public LocalizedString description;
        public bool nightMode;
        public bool eliteMode;
    }
}
