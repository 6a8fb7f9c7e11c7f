/*
 * A static relay for ability cooldown updates and firing. Each Invoke method passes its arguments
 * unchanged to the subscribers and does nothing when no handler is attached.
 */
using System;

namespace Pawn.Effects.Abilities
{
    public static class AbilityMessageBus
    {
        /// <summary>The ability's cooldown, from 1 just fired to 0 ready.</summary>
        public static event Action<Ability, float> RefreshCooldown;
        public static event Action<Ability> AbilityFire;

        public static void InvokeRefreshCooldown(Ability ability, float remaining) => RefreshCooldown?.Invoke(ability, remaining);
        public static void InvokeAbilityFire(Ability ability) => AbilityFire?.Invoke(ability);
    }
}
