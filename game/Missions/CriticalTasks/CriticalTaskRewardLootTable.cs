using System.Collections.Generic;
using System.Linq;
using Pawn.Effects.Abilities;
using UnityEngine;

namespace Missions.CriticalTasks
{
    /// <summary>
    /// What the lootbox of a finished critical task holds: abilities the player could draft and currency.
    /// </summary>
    public class CriticalTaskRewardLootTable : ScriptableObject
    {
        [SerializeField] private AbilityHolder abilityHolder;
        [SerializeField] private int minAbilities = 1;
        [SerializeField] private int maxAbilities = 5;
        [SerializeField] private int minCurrency;
        [SerializeField] private int maxCurrency;

        /// <summary>Between the least and the most of distinct abilities, as many as can be drawn.</summary>
        public List<Ability> GetRandomAbilityRewards() =>
            abilityHolder.GetRandomAbilities(Random.Range(minAbilities, maxAbilities + 1)).ToList();

        /// <summary>An amount from the least to the most, both included.</summary>
        public int GetRandomCurrencyReward() => Random.Range(minCurrency, maxCurrency + 1);
    }
}
