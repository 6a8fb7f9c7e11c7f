/*
 * A static event that announces a boss pawn's arrival to its subscribers.
 */
using System;

namespace Pawn
{
    public static class BossMessageBus
    {
        public static event Action<Pawn> BossArrival;

        public static void InvokeBossArrival(Pawn boss) => BossArrival?.Invoke(boss);
    }
}
