using System;

namespace Pawn.Player
{
    /// <summary>
    /// Effects a module can give the player beyond its level; greed multiplies the clear reward.
    /// </summary>
    [Serializable]
    public class AdvancedModuleEffects
    {
        public bool currencyMultiplierGreed;
        public float greedRewardMultiplier;
    }
}
