/*
 * Holds the agent assets and keeps their isUnlocked flags in step with the saved list of unlocked
 * ids. LoadAgentUnlockStatus rebuilds every flag from the default and the saved ids, while
 * UnlockAgent sets one flag, records its id and saves at once.
 */
using System.Collections.Generic;
using Core.Loading;
using UnityEngine;

namespace Pawn.Agents
{
    public class AgentHolder : ScriptableObject
    {
        public List<Agent> agents = new List<Agent>();

        public Agent soldier;
        public Agent mechanic;
        public Agent gunner;
        public Agent technician;
        public Agent sniper;
        public Agent engineer;
        public Agent gunfighter;
        public Agent commander;
        public Agent artillery;
        public Agent guard;

        /// <summary>An agent is open by default or once its id is saved as unlocked.</summary>
        public void LoadAgentUnlockStatus()
        {
            foreach (Agent agent in agents)
            {
                agent.isUnlocked = agent.unlockedByDefault || PlayerPreferences.unlockedAgents.Contains(agent.id);
            }
        }

        public void UnlockAgent(Agent agent)
        {
            agent.isUnlocked = true;
            // Guarding the add keeps each id in the saved list at most once, even when the same
            // agent is unlocked twice.
            if (!PlayerPreferences.unlockedAgents.Contains(agent.id))
            {
                PlayerPreferences.unlockedAgents.Add(agent.id);
            }

            PlayerPreferences.Save();
        }
    }
}
