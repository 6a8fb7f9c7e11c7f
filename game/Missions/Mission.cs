using UnityEngine;
using UnityEngine.Localization;

namespace Missions
{
    /// <summary>
    /// A main mission. Its unlock index is also its place in the MissionHolder's list.
    /// </summary>
    public class Mission : ScriptableObject
    {
        public int unlockIndex;
        public bool isUnlocked;
        public Sprite icon;
        public LocalizedString title;
        public LocalizedString target;
        public LocalizedString task;
        public LocalizedString continent;
        public LocalizedString flavor;
        public int currencyReward;
    }
}
