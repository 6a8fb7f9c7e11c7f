/*
 * Shows the selected agent's unlock price, health, movement speed and passive text whenever
 * AgentMessageBus announces a selection. Health and speed are written into the localized strings
 * by setting the "hp" and "mov" variables on the existing string references.
 */
namespace UI.Agents
{
    using Buttons;
    using Localization;
    using Pawn.Agents;
    using Pawn.Stats;
    using UnityEngine;
    using UnityEngine.Localization.Components;
    using UnityEngine.UI;

    public class AgentStatDisplayGroup : MonoBehaviour
    {
        [SerializeField] private LocalizeStringEvent healthText;
        [SerializeField] private LocalizeStringEvent speedText;
        [SerializeField] private LocalizeStringEvent passiveText;
        [SerializeField] private BuyButton buyButton;

        private void Awake()
        {
            AgentMessageBus.OnSelectAgent += this.SetAgent;
        }

        private void OnDestroy()
        {
            AgentMessageBus.OnSelectAgent -= this.SetAgent;
        }

        private void SetAgent(Agent agent)
        {
            this.buyButton.DisplayPrice(agent.unlockCost, false);

            // If a stat is missing from the agent's config, the text from the previously selected
            // agent stays in place.
            if (agent.statResourceConfig.stats.TryGetValue(StatName.dvMax, out float health))
            {
                // For example, a dvMax of 120 sets the hp variable to 120 on the current health
                // string.
                healthText.StringReference = LocalizationHelper.GetLocalizedStringWithSetVariable(
                    healthText.StringReference, "hp", health);
            }

            if (agent.statResourceConfig.stats.TryGetValue(StatName.movementSpeed, out float speed))
            {
                speedText.StringReference = LocalizationHelper.GetLocalizedStringWithSetVariable(
                    speedText.StringReference, "mov", speed);
            }

            passiveText.StringReference = agent.passiveString;
        }
    }
}
