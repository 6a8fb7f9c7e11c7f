/*
 * An asset that maps ability types to slot sprites and localized labels. It also chooses the level
 * label for an ability, an ability upgrade or a passive skill. Level labels either fill the "lvl"
 * variable with a number or use a fixed maximum or augmented text without one.
 */
using Localization;
using Pawn.Effects.Abilities;
using UnityEngine;
using UnityEngine.Localization;

namespace UI {
    [System.Serializable]
    [CreateAssetMenu(fileName = "SlotDisplaySetup", menuName = "Pellevia/Abilities/Create SlotDisplaySetup...")]
    public class SlotDisplaySetup : ScriptableObject
    {

        [SerializeField] private Sprite moduleSprite;
        [SerializeField] private Sprite weaponSprite;
        [SerializeField] private Sprite augmentationSprite;
        
        [SerializeField] private LocalizedString moduleString;
        [SerializeField] private LocalizedString weaponString;
        [SerializeField] private LocalizedString bonusString;
        [SerializeField] private LocalizedString augmentationString;
        
        [SerializeField] private LocalizedString lvlString;
        [SerializeField] private LocalizedString maxString;
        [SerializeField] private LocalizedString augString;

        public Sprite AugmentationSprite => augmentationSprite;
        
        public LocalizedString AugmentationString => augmentationString;
        public LocalizedString LvlString => lvlString;
        public LocalizedString MaxString => maxString;
        public LocalizedString AugString => augString;

        /// <summary>
        /// Bonus abilities have no type sprite and return null. Any type other than Module, Weapon
        /// and Bonus throws.
        /// </summary>
        public Sprite GetTypeSpriteForAbility(Ability ability)
        {
            return ability.abilityType switch
            {
                AbilityType.Module => moduleSprite,
                AbilityType.Weapon => weaponSprite,
                AbilityType.Bonus => null,
                _ => throw new System.NotImplementedException()
            };
        }
        
        /// <summary>
        /// Unlike the sprite lookup, Bonus has its own label. Any type outside the three throws.
        /// </summary>
        public LocalizedString GetTypeStringForAbility(Ability ability)
        {
            return ability.abilityType switch
            {
                AbilityType.Module => moduleString,
                AbilityType.Weapon => weaponString,
                AbilityType.Bonus => bonusString,
                _ => throw new System.NotImplementedException()
            };
        }

        /// <summary>
        /// Augmented takes priority over max level. Only a plain level gets the number, so a level
        /// 3 ability that is neither augmented nor maxed reads LvlString with lvl = 3.
        /// </summary>
        public LocalizedString GetLevelStringForAbility(Ability ability)
        {
            return GetLevelString(ability.IsAugmented ? AugString : ability.IsMaxLevel ? MaxString : LvlString,
                !ability.IsAugmented && !ability.IsMaxLevel, ability.level);
        }

        /// <summary>
        /// Describes the next step: an ability that can be augmented shows AugString without a
        /// number. Otherwise LvlString shows the following level, so level 2 shows 3.
        /// </summary>
        public LocalizedString GetLevelStringForAbilityUpgrade(Ability ability)
        {
            return GetLevelString(ability.CanAugment ? AugString : LvlString, !ability.CanAugment,
                ability.level + 1);
        }

        /// <summary>
        /// A maxed skill shows MaxString; any other skill shows LvlString with its current level.
        /// </summary>
        public LocalizedString GetLevelStringForSkill(Pawn.Stats.PassiveSkill skill)
        {
            return GetLevelString(skill.IsMaxLevel ? MaxString : LvlString, !skill.IsMaxLevel,
                skill.currentLevel);
        }

        /// <summary>
        /// Calls LocalizationHelper only when the label needs a number; otherwise it returns the
        /// reference it was given unchanged.
        /// </summary>
        LocalizedString GetLevelString(LocalizedString stringReference, bool useLevelVariable, int levelValue)
        {
            if (useLevelVariable)
                stringReference = LocalizationHelper.GetLocalizedStringWithSetVariable(stringReference, "lvl", levelValue);
            return stringReference;
        }
    }
}
