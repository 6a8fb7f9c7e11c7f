using UnityEngine;
using UnityEngine.Localization;

namespace Pawn.Ultimates
{
    /// <summary>
    /// A strong ability the player charges during a round. Ids start at 1; 0 stands for none.
    /// </summary>
    public class Ultimate : ScriptableObject
    {
        public int id;
        public Sprite sprite;
        public LocalizedString inGameName;
        public LocalizedString description;
        public int unlockCost;
        public bool unlockedByDefault;
        [System.NonSerialized] public bool isUnlocked;
    }
}
