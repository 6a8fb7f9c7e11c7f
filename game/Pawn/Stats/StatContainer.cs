using System.Collections.Generic;

namespace Pawn.Stats
{
    /// <summary>
    /// A pawn's stats; a stat it does not have is 0.
    /// </summary>
    public class StatContainer
    {
        private readonly Dictionary<StatName, float> stats;

        public StatContainer(IDictionary<StatName, float> stats) => this.stats = new Dictionary<StatName, float>(stats);

        public float GetStatValue(StatName stat) => stats.TryGetValue(stat, out float value) ? value : 0;
    }
}
