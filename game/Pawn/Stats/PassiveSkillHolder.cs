/*
 * Keeps passive skill levels in PlayerPreferences, reading and writing them through one get/set
 * pair so the ability slot skill goes to its own preference field while every other skill is keyed
 * by its asset name. LoadPassiveSkillStatus copies stored levels onto each asset's currentLevel,
 * and setting a level updates both at once.
 */
using System.Collections.Generic;
using Core.Loading;
using UnityEngine;

namespace Pawn.Stats
{
    /// <summary>
    /// The passive skills and their levels, which live in the preferences; the ability slot skill's level
    /// is the one the ability slots read.
    /// </summary>
    public class PassiveSkillHolder : ScriptableObject
    {
        public List<PassiveSkill> passiveSkills = new List<PassiveSkill>();
        [SerializeField] private PassiveSkill abilitySlotsSkill;

        public void LoadPassiveSkillStatus()
        {
            foreach (PassiveSkill skill in passiveSkills)
            {
                skill.currentLevel = GetPassiveSkillLevel(skill);
            }
        }

        /// <summary>
        /// Reads the stored level rather than currentLevel, so it works before
        /// LoadPassiveSkillStatus has run; a stored 2 becomes 3.
        /// </summary>
        public void IncreasePassiveSkillLevel(PassiveSkill skill) => SetPassiveSkillLevel(skill, GetPassiveSkillLevel(skill) + 1);

        public void SetPassiveSkillLevel(PassiveSkill skill, int level)
        {
            skill.currentLevel = level;
            if (skill == abilitySlotsSkill)
                PlayerPreferences.skillLevelAbilitySlots = level;
            else
                PlayerPreferences.passiveSkillLevels[skill.name] = level;
        }

        /// <summary>
        /// A skill that has never been stored reads as level 0.
        /// </summary>
        public int GetPassiveSkillLevel(PassiveSkill skill) => skill == abilitySlotsSkill
            ? PlayerPreferences.skillLevelAbilitySlots
            : PlayerPreferences.passiveSkillLevels.GetValueOrDefault(skill.name);
    }
}
