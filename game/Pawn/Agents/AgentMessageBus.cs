using System;
using Core.Loading;

namespace Pawn.Agents
{
    public static class AgentMessageBus
    {
        public static event Action<Agent> OnSelectAgent;
        public static event Action<Agent> OnUnlockAgent;

        public static Agent selectedAgent;

        /// <summary>The choice is kept for the round and, by id, for the next start.</summary>
        public static void InvokeOnSelectAgent(Agent agent)
        {
            selectedAgent = agent;
            PlayerPreferences.currentAgent = agent.id;
            OnSelectAgent?.Invoke(agent);
        }

        public static void InvokeOnUnlockAgent(Agent agent) => OnUnlockAgent?.Invoke(agent);
    }
}
