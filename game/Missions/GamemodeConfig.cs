using UnityEngine;
using UnityEngine.Localization;

namespace Missions
{
    /// <summary>
    /// What the game modes change: the clear reward, the round's length, and their texts.
    /// </summary>
    public class GamemodeConfig : ScriptableObject
    {
        public float clearRewardMultiplierHordeMode;
        public float clearRewardMultiplierNightMode;
        public float clearRewardMultiplierEliteMode;

        public LocalizedString descriptionHordeMode;
        public LocalizedString descriptionNightMode;
        public LocalizedString descriptionEliteMode;
        public LocalizedString flavorTextHordeMode;
        public LocalizedString flavorTextNightMode;
        public LocalizedString flavorTextEliteMode;

        /// <summary>The round's length in seconds, and in horde mode.</summary>
        [SerializeField] private float winTime = 300;
        [SerializeField] private float winTimeHordeMode = 420;

        /// <summary>
        /// The reward grows by the multiplier of each mode that is on: 100 with horde (0.25) and night
        /// (0.5) gives 175.
        /// </summary>
        public float GetClearReward(int reward)
        {
            float multiplier = 1;
            if (GamemodeMessageBus.HordeMode) multiplier += clearRewardMultiplierHordeMode;
            if (GamemodeMessageBus.NightMode) multiplier += clearRewardMultiplierNightMode;
            if (GamemodeMessageBus.EliteMode) multiplier += clearRewardMultiplierEliteMode;
            return reward * multiplier;
        }

        public float GetWinTime() => GamemodeMessageBus.HordeMode ? winTimeHordeMode : winTime;
    }
}
