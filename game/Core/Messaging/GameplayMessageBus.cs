/*
 * Static events that any code raises through the matching Invoke method. An Invoke with no
 * subscriber does nothing; otherwise it calls every handler at once, in the order they subscribed.
 * Because the events are static, each handler stays attached until it is removed.
 */
using System;

namespace Core.Messaging
{
    /// <summary>
    /// Events of a running round: levels, the draft, kills, currency and the critical task lootbox.
    /// </summary>
    public static class GameplayMessageBus
    {
        public static event Action<int> LevelUp;
        public static event Action DraftEntryPicked;
        public static event Action CloseDraft;
        public static event Action EnemyDeath;
        public static event Action<int> OnGetCurrency;
        public static event Action GiveLootboxToPlayer;
        public static event Action OnClaimCriticalTaskLootbox;

        public static void InvokeLevelUp(int level) => LevelUp?.Invoke(level);
        /// <summary>
        /// Raises DraftEntryPicked, so the method and event names differ.
        /// </summary>
        public static void InvokePickDraftEntry() => DraftEntryPicked?.Invoke();
        public static void InvokeCloseDraft() => CloseDraft?.Invoke();
        public static void InvokeEnemyDeath() => EnemyDeath?.Invoke();
        /// <summary>
        /// Passes the amount on as given, without checking its sign.
        /// </summary>
        public static void InvokeOnGetCurrency(int amount) => OnGetCurrency?.Invoke(amount);
        public static void InvokeGiveLootboxToPlayer() => GiveLootboxToPlayer?.Invoke();
        public static void InvokeOnClaimCriticalTaskLootbox() => OnClaimCriticalTaskLootbox?.Invoke();
    }
}
