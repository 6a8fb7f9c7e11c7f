using System;
using System.Collections.Generic;
using Core.Loading;
using Pawn.Effects.Abilities;
using Pawn.Player;

namespace Pawn.Effects.Senders
{
    /// <summary>
    /// The player's weapons and modules, each kind in its own slots. Every change is announced with a copy
    /// of both lists.
    /// </summary>
    public class AbilityController
    {
        public class AbilityControllerData
        {
            public List<Ability> weapons = new List<Ability>();
            public List<Ability> modules = new List<Ability>();
        }

        public static event Action<AbilityControllerData> AbilityChanged;

        private readonly List<Ability> weapons = new List<Ability>();
        private readonly List<Ability> modules = new List<Ability>();
        private readonly AdvancedModuleEffects advancedModuleEffects;

        public AbilityController(AdvancedModuleEffects advancedModuleEffects) => this.advancedModuleEffects = advancedModuleEffects;

        /// <summary>Four slots of each kind, one more for each level of the ability slot skill.</summary>
        public int MaxAbilitySlots => 4 + PlayerPreferences.skillLevelAbilitySlots;

        public AbilityControllerData ProvideData() => new AbilityControllerData
        {
            weapons = new List<Ability>(weapons),
            modules = new List<Ability>(modules)
        };

        /// <summary>
        /// An ability the player has, or a bonus, gains a level up to its highest; a new weapon or module
        /// takes the next free slot of its kind at level 1, and nothing happens when none is free.
        /// </summary>
        public void AddAbilityLevel(Ability ability)
        {
            List<Ability> slots = ability.abilityType switch
            {
                AbilityType.Weapon => weapons,
                AbilityType.Module => modules,
                _ => null
            };

            if (slots == null || slots.Contains(ability))
            {
                if (ability.IsMaxLevel) return;
                ability.level++;
            }
            else
            {
                if (slots.Count >= MaxAbilitySlots) return;
                slots.Add(ability);
                ability.level = 1;
                if (ability.abilityType == AbilityType.Module && ability.advancedModuleEffects != null)
                {
                    advancedModuleEffects.currencyMultiplierGreed = ability.advancedModuleEffects.currencyMultiplierGreed;
                    advancedModuleEffects.greedRewardMultiplier = ability.advancedModuleEffects.greedRewardMultiplier;
                }
            }

            AbilityChanged?.Invoke(ProvideData());
        }

        public void AugmentAbility(Ability ability, int index)
        {
            ability.augmentation = index;
            AbilityChanged?.Invoke(ProvideData());
        }
    }
}
