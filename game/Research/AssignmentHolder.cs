/*
 * Tracks assignments by name in PlayerPreferences. Accepting adds a name to the active list,
 * submitting moves it to the submitted list, and dismissing removes it along with its objectives'
 * progress keys. OnEnable runs first and gives each objective the key that dismissal removes.
 * Every change ends in Changed.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Loading;
using Tracking;
using UnityEngine;

namespace Research
{
    /// <summary>
    /// All assignments and the slots for those in progress. While loaded it counts what the game tracks
    /// into the objectives of the assignments in progress. Every change is saved and announced.
    /// </summary>
    public class AssignmentHolder : ScriptableObject
    {
        public List<Assignment> allAssignments = new List<Assignment>();
        [SerializeField] private int activeAssignmentSlots = 3;

        /// <summary>The assignments in progress, in the order accepted.</summary>
        public List<Assignment> ActiveAssignments =>
            allAssignments.Where(a => a.InProgress).OrderBy(a => PlayerPreferences.activeAssignments.IndexOf(a.name)).ToList();

        /// <summary>
        /// ActiveAssignments is rebuilt on each access. With 3 slots and 3 accepted, this stays
        /// false until one of them is submitted or dismissed.
        /// </summary>
        public bool HasEmptyActiveAssignmentSlot => ActiveAssignments.Count < activeAssignmentSlots;

        private void OnEnable()
        {
            foreach (Assignment assignment in allAssignments)
            {
                for (int i = 0; i < assignment.objectives.Count; i++)
                {
                    // A key is the asset name plus the objective's index, for example "A/0" and
                    // "A/1", so reordering the objectives changes which key each one gets.
                    assignment.objectives[i].key = $"{assignment.name}/{i}";
                }
            }

            TrackingMessageBus.EnemyKilled += OnEnemyKilled;
            TrackingMessageBus.DamageDealt += OnDamageDealt;
            TrackingMessageBus.MissionCleared += OnMissionCleared;
        }

        private void OnDisable()
        {
            TrackingMessageBus.EnemyKilled -= OnEnemyKilled;
            TrackingMessageBus.DamageDealt -= OnDamageDealt;
            TrackingMessageBus.MissionCleared -= OnMissionCleared;
        }

        public void AcceptAssignment(Assignment assignment)
        {
            // Accepting twice leaves one entry, so the order that ActiveAssignments sorts by stays
            // the first acceptance.
            if (!PlayerPreferences.activeAssignments.Contains(assignment.name))
            {
                PlayerPreferences.activeAssignments.Add(assignment.name);
            }

            Changed();
        }

        /// <summary>Only a completed assignment is taken; its reward agent is unlocked.</summary>
        public void SubmitAssignment(Assignment assignment)
        {
            if (!assignment.Completed)
            {
                return;
            }

            PlayerPreferences.activeAssignments.Remove(assignment.name);
            PlayerPreferences.submittedAssignments.Add(assignment.name);
            // The id only goes into the saved list; an AgentHolder that is already loaded keeps
            // its flags until LoadAgentUnlockStatus runs again.
            if (assignment.rewardAgent != null && !PlayerPreferences.unlockedAgents.Contains(assignment.rewardAgent.id))
            {
                PlayerPreferences.unlockedAgents.Add(assignment.rewardAgent.id);
            }

            Changed();
        }

        /// <summary>Stops the assignment; what its objectives had reached is lost.</summary>
        public void DismissAssignment(Assignment assignment)
        {
            PlayerPreferences.activeAssignments.Remove(assignment.name);
            foreach (Objective objective in assignment.objectives)
            {
                PlayerPreferences.objectiveProgress.Remove(objective.key);
            }

            Changed();
        }

        /// <summary>
        /// Each event counts as one kill, however many enemies it lists. A level of -1 is never
        /// compared, because only MissionClears filters by level.
        /// </summary>
        private void OnEnemyKilled(IEnumerable<int> enemies) => Count(Objective.ObjectiveType.Kills, 1, -1);

        private void OnDamageDealt(float damage) => Count(Objective.ObjectiveType.Damage, damage, -1);

        private void OnMissionCleared(int level, bool horde, bool night, bool elite) =>
            Count(Objective.ObjectiveType.MissionClears, 1, level);

        private void Count(Objective.ObjectiveType type, float value, int level)
        {
            // Completed objectives are skipped, and each matching objective gets the value once.
            // For example, 12.5 damage adds 12.5 to every unfinished damage objective in progress.
            List<Objective> counting = ActiveAssignments.SelectMany(a => a.objectives)
                .Where(o => o.objectiveType == type && !o.Completed && (type != Objective.ObjectiveType.MissionClears || o.missionLevel == level))
                .ToList();
            // When nothing matched, nothing is saved or announced.
            if (counting.Count == 0)
            {
                return;
            }

            foreach (Objective objective in counting)
            {
                objective.Add(value);
            }

            Changed();
        }

        private void Changed()
        {
            // The state is saved before any listener reacts to the announcement.
            PlayerPreferences.Save();
            AssignmentMessageBus.InvokeOnUpdateAssignmentStatus();
        }
    }
}
