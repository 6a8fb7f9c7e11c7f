using System;
using Pawn.Effects.Senders;
using PlayerPawn = Pawn.Player.Player;

namespace Pawn.Effects.Abilities
{
    public static class DraftMessageBus
    {
        public static event Action<Ability> OnShowAbilityAugmentationOptions;

        /// <summary>The type of a hovered draft entry and the slot it would fill.</summary>
        public static event Action<AbilityType, int> ShowDraftHoverPreview;

        public static void InvokeOnShowAbilityAugmentationOptions(Ability ability) => OnShowAbilityAugmentationOptions?.Invoke(ability);

        /// <summary>
        /// The slot is the ability's own when the player has it, else the next free one of its kind.
        /// </summary>
        public static void InvokeOnHoverAbility(Ability ability)
        {
            AbilityController.AbilityControllerData data = PlayerPawn.player.abilityController.ProvideData();
            var slots = ability.abilityType == AbilityType.Module ? data.modules : data.weapons;
            int slot = slots.IndexOf(ability);
            ShowDraftHoverPreview?.Invoke(ability.abilityType, slot >= 0 ? slot : slots.Count);
        }
    }
}
