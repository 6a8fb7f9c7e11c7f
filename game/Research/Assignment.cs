using System.Collections.Generic;
using System.Linq;
using Core.Loading;
using Pawn.Agents;
using UnityEngine;
using UnityEngine.Localization;

namespace Research
{
    /// <summary>
    /// A research assignment: accepted, worked on through its objectives, and submitted once all are done,
    /// which may unlock an agent. Its state lives in the preferences.
    /// </summary>
    public class Assignment : ScriptableObject
    {
        public enum AssignmentCategory
        {
            Everything,
            Combat,
            Missions
        }

        public LocalizedString title;
        public LocalizedString description;
        public Sprite sprite;
        public AssignmentCategory assignmentCategory;
        public List<Objective> objectives = new List<Objective>();
        public Agent rewardAgent;

        public bool Submitted => PlayerPreferences.submittedAssignments.Contains(name);
        public bool InProgress => !Submitted && PlayerPreferences.activeAssignments.Contains(name);
        public bool Completed => objectives.All(o => o.Completed);
    }
}
