/*
 * An asset with an agent's stat values, which Player copies into its StatContainer.
 */
using TeppichsTools.Data;
using UnityEngine;

namespace Pawn.Stats
{
    public class StatResourceConfig : ScriptableObject
    {
        public UnitySerializedDictionary<StatName, float> stats = new UnitySerializedDictionary<StatName, float>();
    }
}
