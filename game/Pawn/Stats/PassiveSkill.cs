using System;
using UnityEngine;
using UnityEngine.Localization;

namespace Pawn.Stats
{
    /// <summary>
    /// A lasting upgrade bought with currency, level by level; each level costs more than the one before.
    /// </summary>
    public class PassiveSkill : ScriptableObject
    {
        public static event Action<PassiveSkill> OnSelectPassiveSkill;

        public static void InvokeSelectPassiveSkill(PassiveSkill skill) => OnSelectPassiveSkill?.Invoke(skill);

        public LocalizedString inGameName;
        public LocalizedString description;
        public Sprite sprite;
        public int maxLevel;
        public bool isUnlocked;

        /// <summary>The first level's cost; level n costs n times as much.</summary>
        [SerializeField] private int costPerLevel;

        [NonSerialized] public int currentLevel;

        public int CostForNextLevel => costPerLevel * (currentLevel + 1);
        public bool IsMaxLevel => currentLevel >= maxLevel;
    }
}
