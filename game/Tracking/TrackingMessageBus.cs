/*
 * Static events through which gameplay reports damage dealt, enemies killed, and main or side
 * mission clears. Each Invoke raises its event with its arguments unchanged and does nothing when
 * no handler is subscribed.
 */
using System;
using System.Collections.Generic;

namespace Tracking
{
    /// <summary>
    /// What the game records for research and statistics.
    /// </summary>
    public static class TrackingMessageBus
    {
        public static event Action<float> DamageDealt;
        public static event Action<IEnumerable<int>> EnemyKilled;
        public static event Action<int, bool, bool, bool> MissionCleared;
        public static event Action<int, int, int, bool, bool> SideMissionCleared;

        public static void InvokeDamageDealt(float damage) => DamageDealt?.Invoke(damage);
        public static void InvokeEnemyKilled(IEnumerable<int> enemies) => EnemyKilled?.Invoke(enemies);
        /// <summary>
        /// Handlers receive the arguments by position, so the order matters: level first, then the
        /// horde, night and elite flags.
        /// </summary>
        public static void InvokeMissionCleared(int level, bool horde, bool night, bool elite) => MissionCleared?.Invoke(level, horde, night, elite);

        public static void InvokeSideMissionCleared(int setupId, int locationId, int locationType, bool night, bool elite) =>
            SideMissionCleared?.Invoke(setupId, locationId, locationType, night, elite);
    }
}
