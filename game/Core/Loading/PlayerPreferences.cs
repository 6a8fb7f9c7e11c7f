using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Core.Loading
{
    /// <summary>
    /// Everything the player has set and reached, kept in one JSON save file in the persistent data folder.
    /// Every field starts at its type's default (a new, empty collection for the collections); the volumes
    /// start unset at -1, until AudioOptions gives them their default.
    /// </summary>
    public static class PlayerPreferences
    {
        public static bool acceptedTOS;
        public static string lastPlayedVersion;
        public static int language;
        public static bool fullscreen;
        public static float sfxVolume = -1;
        public static float bgmVolume = -1;

        public static int currency;
        public static int currentLevel;
        public static int completedLevel;
        public static int currentAgent;
        public static int currentUltimate;
        public static List<int> unlockedAgents = new List<int>();
        public static List<int> unlockedUltimates = new List<int>();

        public static bool hordeMode;
        public static bool nightMode;
        public static bool eliteMode;
        public static bool areGamemodesUnlocked;
        public static bool hasVisitedGamemodeUnlock;

        public static bool beatParisHordeMode;
        public static bool beatParisNightMode;
        public static bool beatParisEliteMode;
        public static bool beatBerlinHordeMode;
        public static bool beatBerlinNightMode;
        public static bool beatBerlinEliteMode;
        public static bool beatAtlantisHordeMode;
        public static bool beatAtlantisNightMode;
        public static bool beatAtlantisEliteMode;
        public static bool beatArea51HordeMode;
        public static bool beatArea51NightMode;
        public static bool beatArea51EliteMode;
        public static float bestTimeParis;
        public static float bestTimeBerlin;
        public static float bestTimeAtlantis;
        public static float bestTimeWashingtonDc;

        /// <summary>The level of the passive skill that adds ability slots.</summary>
        public static int skillLevelAbilitySlots;

        /// <summary>The levels of the other passive skills, by skill name.</summary>
        public static Dictionary<string, int> passiveSkillLevels = new Dictionary<string, int>();

        public static int totalSpentOnPassiveSkills;

        public static bool isResearchUnlocked;
        public static bool hasVisitedResearchFacility;

        /// <summary>Names of the assignments accepted and not yet dismissed, in the order accepted.</summary>
        public static List<string> activeAssignments = new List<string>();

        public static List<string> submittedAssignments = new List<string>();

        /// <summary>Progress of each objective, keyed by assignment name and objective index.</summary>
        public static Dictionary<string, float> objectiveProgress = new Dictionary<string, float>();

        private static IEnumerable<FieldInfo> Fields => typeof(PlayerPreferences).GetFields(BindingFlags.Public | BindingFlags.Static);

        public static string SaveFilePath => Path.Combine(Application.persistentDataPath, "savegame.json");

        public static void Save()
        {
            var json = new JsonObject();
            foreach (var field in Fields) json[field.Name] = JsonSerializer.SerializeToNode(field.GetValue(null), field.FieldType);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(SaveFilePath, json.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>
        /// Reads the save file; what it does not hold, or all when there is none, takes its default.
        /// </summary>
        public static void Load()
        {
            ResetFields();
            if (!File.Exists(SaveFilePath)) return;
            var json = JsonNode.Parse(File.ReadAllText(SaveFilePath)).AsObject();
            foreach (var field in Fields.Where(f => json[f.Name] != null))
                field.SetValue(null, json[field.Name].Deserialize(field.FieldType));
        }

        /// <summary>Every field back to its default, and the save file deleted.</summary>
        public static void Clear()
        {
            ResetFields();
            if (File.Exists(SaveFilePath)) File.Delete(SaveFilePath);
        }

        private static void ResetFields()
        {
            foreach (var field in Fields)
                field.SetValue(null, field.FieldType == typeof(string) ? null : Activator.CreateInstance(field.FieldType));
            sfxVolume = bgmVolume = -1;
        }
    }
}
