using System.Collections.Generic;
using Pawn.Effects.Abilities;
using Pawn.Stats;
using UnityEngine;
using UnityEngine.Localization;

namespace Pawn.Agents
{
    /// <summary>
    /// A character the player can play: its stats, the abilities it starts with, and what it costs.
    /// </summary>
    public class Agent : ScriptableObject
    {
        public int id;
        public Sprite sprite;
        public LocalizedString className;
        public LocalizedString agentName;
        public LocalizedString passiveString;
        public List<Ability> startAbilities = new List<Ability>();
        public StatResourceConfig statResourceConfig;
        public int unlockCost;
        public bool unlockedByDefault;
        [System.NonSerialized] public bool isUnlocked;
    }
}
