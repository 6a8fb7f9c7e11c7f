/*
 * Fills the agent info panel whenever an agent is selected through AgentMessageBus, showing the
 * class and agent names plus the name, description and sprite of the agent's weapon. The handler
 * is subscribed from Awake to OnDestroy, so once awake the panel keeps updating even while its
 * GameObject is inactive.
 */
namespace UI.Agents
{
    using TeppichsTools.Creation.Pools;
    using Pawn.Agents;
    using Pawn.Effects.Abilities;
    using UI.Primitives;
    using UnityEngine;
    using UnityEngine.Localization.Components;
    using UnityEngine.UI;

    public class AgentDescriptionDisplay : MonoBehaviour
    {
        [SerializeField] private LocalizeStringEvent classNameText;
        [SerializeField] private LocalizeStringEvent agentNameText;
        [SerializeField] private LocalizeStringEvent weaponNameText;
        [SerializeField] private LocalizeStringEvent descriptionText;
        [SerializeField] private Image weaponIcon;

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
            this.classNameText.StringReference = agent.className;
            this.agentNameText.StringReference = agent.agentName;

            // The first start ability is shown as the weapon, so the agent's startAbilities list
            // needs at least one entry.
            Ability ability = agent.startAbilities[0];

            this.weaponNameText.StringReference = ability.inGameName;
            this.descriptionText.StringReference = ability.Description;
            this.weaponIcon.sprite = ability.sprite;
        }
    }
}
