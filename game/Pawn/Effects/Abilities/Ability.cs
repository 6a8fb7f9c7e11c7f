using System;
using Pawn.Player;
using TeppichsTools.Data;
using UnityEngine;
using UnityEngine.Localization;

namespace Pawn.Effects.Abilities
{
    public enum AbilityType
    {
        Weapon,
        Module,
        Bonus,
        Augmentation
    }

    /// <summary>
    /// A weapon, module, bonus or augmentation the player can draft. Its level and augmentation belong to
    /// the round being played; at its highest level a weapon or module may be augmented once.
    /// </summary>
    public class Ability : ScriptableObject
    {
        public LocalizedString inGameName;
        [SerializeField] private LocalizedString description;
        public LocalizedString augmentationDescription;
        public Sprite sprite;
        public PickedColor pickedBackgroundColor = new PickedColor();
        public AbilityType abilityType;
        [SerializeField] private int maxLevel = 5;
        [SerializeField] private Ability[] augmentations = new Ability[0];

        /// <summary>Open without any agent; otherwise an agent who starts with it opens it.</summary>
        public bool unlockedByDefault;

        /// <summary>What a module gives the player besides its level, if anything.</summary>
        public AdvancedModuleEffects advancedModuleEffects;

        [NonSerialized] public bool isUnlocked;
        [NonSerialized] public int level;
        [NonSerialized] internal int augmentation = -1;

        public LocalizedString Description => description;
        public Ability[] Augmentations => augmentations;
        public bool IsMaxLevel => level >= maxLevel;
        public bool IsAugmented => augmentation >= 0;
        public bool CanAugment => IsMaxLevel && !IsAugmented && augmentations.Length > 0;
        public Sprite CurrentSprite => IsAugmented ? augmentations[augmentation].sprite : sprite;
    }
}
