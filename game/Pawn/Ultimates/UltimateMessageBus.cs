using System;
using Core.Loading;

namespace Pawn.Ultimates
{
    public static class UltimateMessageBus
    {
        /// <summary>Null chooses no ultimate.</summary>
        public static event Action<Ultimate> OnSelectUltimate;
        public static event Action<Ultimate> OnUnlockUltimate;

        /// <summary>The charge, from 0 to 1 ready.</summary>
        public static event Action<float> OnUltimateRecharge;

        /// <summary>What is left of the ultimate's effect, from 1 to 0.</summary>
        public static event Action<float> OnUltimateDurationTick;

        public static event Action<float> OnUltimateCooldownTick;

        public static Ultimate selectedUltimate;

        /// <summary>The choice is kept for the round and, by id (0 for none), for the next start.</summary>
        public static void InvokeOnSelectUltimate(Ultimate ultimate)
        {
            selectedUltimate = ultimate;
            PlayerPreferences.currentUltimate = ultimate != null ? ultimate.id : 0;
            OnSelectUltimate?.Invoke(ultimate);
        }

        public static void InvokeOnUnlockUltimate(Ultimate ultimate) => OnUnlockUltimate?.Invoke(ultimate);
        public static void InvokeOnUltimateRecharge(float charge) => OnUltimateRecharge?.Invoke(charge);
        public static void InvokeOnUltimateDurationTick(float remaining) => OnUltimateDurationTick?.Invoke(remaining);
        public static void InvokeOnUltimateCooldownTick(float cooldown) => OnUltimateCooldownTick?.Invoke(cooldown);
    }
}
