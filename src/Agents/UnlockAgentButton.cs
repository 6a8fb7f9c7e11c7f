/*
 * Buy button for the selected agent. It tracks the agent from AgentMessageBus, shows its parent
 * only while that agent is locked, and on click spends the unlock cost.
 */
namespace UI.Agents
{
    using GameState;
    using Pawn.Agents;
    using UI.Primitives;
    using UnityEngine;

    public class UnlockAgentButton : ButtonSubscriber
    {
        [SerializeField] private AgentHolder agentHolder;

        Agent currentAgent;

        protected override void Awake()
        {
            base.Awake();

            AgentMessageBus.OnSelectAgent += OnSelectAgent;
        }

        private void OnDestroy()
        {
            AgentMessageBus.OnSelectAgent -= OnSelectAgent;
        }

        protected override void Payload()
        {
            // If payment fails, nothing else happens: the agent stays locked and the button stays
            // visible.
            if (!CurrencyHelper.PayCurrency(currentAgent.unlockCost))
            {
                return;
            }

            this.transform.parent.gameObject.SetActive(false);
            this.agentHolder.UnlockAgent(this.currentAgent);
            // The agent is unlocked in AgentHolder before the broadcast, so listeners such as the
            // agent grid rebuild see it as unlocked.
            AgentMessageBus.InvokeOnUnlockAgent(this.currentAgent);
        }

        private void OnSelectAgent(Agent agent)
        {
            this.currentAgent = agent;
            this.transform.parent.gameObject.SetActive(!agent.isUnlocked);
        }
    }
}
