/*
 * Data types for showing stats in the UI. Each stat gets a sprite, a display name and an isFlat
 * flag, and the entries are stored in a ScriptableObject asset as a dictionary keyed by StatName.
 */
namespace UI.Agents
{
    using System;
    using Pawn.Stats;
    using TeppichsTools.Data;
    using UnityEngine;

    [Serializable]
    public class StatVisualizationData
    {
        [SerializeField]
        public Sprite sprite;

        [SerializeField]
        public string inGameName;

        [SerializeField]
        public bool isFlat;
    }

    /// <summary>
    /// The container asset can be created from the editor's Create menu.
    /// </summary>
    [CreateAssetMenu(
            fileName = "StatVisualizationDataContainer",
            menuName = "Pellevia/Stats/StatVisualizationDataContainer")
    ]
    public class StatVisualizationDataContainer : ScriptableObject
    {
        public StatVisualizationDictionary data = new StatVisualizationDictionary();
    }

    [Serializable]
    public class StatVisualizationDictionary : UnitySerializedDictionary<StatName, StatVisualizationData> { }
}
