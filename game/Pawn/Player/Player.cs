using System.Linq;
using Core.Loading;
using Core.Messaging;
using GameState;
using Pawn.Agents;
using Pawn.Effects.Abilities;
using Pawn.Effects.Senders;
using Pawn.Stats;
using UnityEngine;

namespace Pawn.Player
{
    /// <summary>
    /// The player's figure in the game scene, played as the chosen agent: its stats, health, revives and
    /// abilities. The abilities' levels belong to the round, so they start again from nothing, and which are
    /// open is read anew.
    /// </summary>
    public class Player : Pawn
    {
        public static Player player;
        public static Transform playerTransform;

        [SerializeField] private AgentHolder agentHolder;
        [SerializeField] private AbilityHolder abilityHolder;

        public AbilityController abilityController;
        public StatContainer StatContainer { get; private set; }
        public AdvancedModuleEffects AdvancedModuleEffects { get; } = new AdvancedModuleEffects();

        private float health;
        private int revivesUsed;

        private void Awake()
        {
            player = this;
            playerTransform = transform;

            Agent agent = AgentMessageBus.selectedAgent != null
                ? AgentMessageBus.selectedAgent
                : agentHolder.agents.First(a => a.id == PlayerPreferences.currentAgent);
            StatContainer = new StatContainer(agent.statResourceConfig.stats);
            health = StatContainer.GetStatValue(StatName.dvMax);

            abilityHolder.LoadUnlockStatus();
            foreach (Ability ability in abilityHolder.abilities)
            {
                ability.level = 0;
                ability.augmentation = -1;
            }

            abilityController = new AbilityController(AdvancedModuleEffects);
            foreach (Ability ability in agent.startAbilities)
            {
                abilityController.AddAbilityLevel(ability);
            }

            MessageBus.OnRevive += Revive;
        }

        private void OnDestroy()
        {
            MessageBus.OnRevive -= Revive;
        }

        /// <summary>
        /// At no health the player may be revived while reboots are left (time stops until then);
        /// otherwise the round is lost.
        /// </summary>
        public void ReceiveDamage(DamageData damage)
        {
            if (health <= 0)
            {
                return;
            }

            health -= damage.amount;
            if (health > 0)
            {
                return;
            }

            if (revivesUsed < StatContainer.GetStatValue(StatName.reboots))
            {
                TimescaleController.StopTime();
                MessageBus.InvokeShowReviveButton();
            }
            else
            {
                MessageBus.InvokeGameOver(false);
                MessageBus.InvokeOnResultScreen();
            }
        }

        private void Revive()
        {
            health = StatContainer.GetStatValue(StatName.dvMax);
            revivesUsed++;
        }
    }
}
