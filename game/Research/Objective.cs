using System;
using System.Collections.Generic;
using Core.Loading;
using UnityEngine;
using UnityEngine.Localization;

namespace Research
{
    /// <summary>
    /// One goal of an assignment: kills, damage dealt, or clears of one main mission. Its progress lives in
    /// the preferences under the key its holder gives it.
    /// </summary>
    [Serializable]
    public class Objective
    {
        public enum ObjectiveType
        {
            Kills,
            Damage,
            MissionClears
        }

        public LocalizedString description;
        public Sprite sprite;
        public ObjectiveType objectiveType;

        /// <summary>The main mission whose clears count, for MissionClears.</summary>
        public int missionLevel;

        public float amount;

        [NonSerialized] internal string key;

        public float Progress => PlayerPreferences.objectiveProgress.GetValueOrDefault(key);
        public bool Completed => Progress >= amount;

        /// <summary>Whether the mission being played can move it on.</summary>
        public bool ShowInGame => objectiveType != ObjectiveType.MissionClears || PlayerPreferences.currentLevel == missionLevel;

        /// <summary>"3 / 10", or "3/10" in game.</summary>
        public string GetProgressString(bool inGame) =>
            inGame ? $"{(int)Progress}/{(int)amount}" : $"{(int)Progress} / {(int)amount}";

        internal void Add(float value) => PlayerPreferences.objectiveProgress[key] = Math.Min(amount, Progress + value);
    }
}
