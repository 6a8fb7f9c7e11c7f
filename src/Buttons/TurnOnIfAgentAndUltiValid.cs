/*
 * Keeps its GameObject active only while both the selected agent and the selected ultimate are
 * unlocked. Each setter stores its flag and then reapplies the combined check. The subscriptions
 * last from Awake to OnDestroy, so the object can switch itself back on after being deactivated.
 */
namespace UI.Buttons
{
    using UnityEngine;

    using Pawn.Agents;
    using Pawn.Ultimates;

    public class TurnOnIfAgentAndUltiValid : MonoBehaviour
    {
        /// <summary>
        /// Both flags start false, so the first event deactivates the object until the other event
        /// also reports an unlock.
        /// </summary>
        bool isAgentUnlocked;
        private bool IsAgentUnlocked
        {
            get => isAgentUnlocked;
            set
            {
                isAgentUnlocked = value;
                this.gameObject.SetActive(IsAgentUnlocked && IsUltimateUnlocked);
            }
        }

        bool isUltimateUnlocked;
        private bool IsUltimateUnlocked
        {
            get => isUltimateUnlocked;
            set
            {
                isUltimateUnlocked = value;
                this.gameObject.SetActive(IsAgentUnlocked && IsUltimateUnlocked);
            }
        }

        private void Awake()
        {
            AgentMessageBus.OnSelectAgent += this.CheckIfAgentValid;
            UltimateMessageBus.OnSelectUltimate += this.CheckIfUltiValid;
        }

        private void OnDestroy()
        {
            AgentMessageBus.OnSelectAgent -= this.CheckIfAgentValid;
            UltimateMessageBus.OnSelectUltimate -= this.CheckIfUltiValid;
        }

        private void CheckIfAgentValid(Pawn.Agents.Agent agent)
        {
            this.IsAgentUnlocked = agent.isUnlocked;
        }

        private void CheckIfUltiValid(Pawn.Ultimates.Ultimate ulti)
        {
            // A null ultimate counts as unlocked.
            if (ulti != null)
            {
                this.IsUltimateUnlocked = ulti.isUnlocked;
            }
            else
            {
                this.IsUltimateUnlocked = true;
            }
        }
    }
}
