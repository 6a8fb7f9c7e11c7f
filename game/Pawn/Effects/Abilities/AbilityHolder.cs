using System.Collections.Generic;
using System.Linq;
using Pawn.Agents;
using Pawn.Effects.Senders;
using UnityEngine;
using PlayerPawn = Pawn.Player.Player;

namespace Pawn.Effects.Abilities
{
    public class AbilityHolder : ScriptableObject
    {
        public List<Ability> abilities = new List<Ability>();
        [SerializeField] private AgentHolder agentHolder;

        /// <summary>
        /// An ability is open when it is open by default or an unlocked agent starts with it.
        /// </summary>
        public void LoadUnlockStatus()
        {
            agentHolder.LoadAgentUnlockStatus();
            foreach (Ability ability in abilities)
            {
                ability.isUnlocked = ability.unlockedByDefault ||
                                     agentHolder.agents.Any(agent => agent.isUnlocked && agent.startAbilities.Contains(ability));
            }
        }

        /// <summary>
        /// Up to count distinct open abilities, in random order, that the player can take now: never an
        /// augmentation, nothing at its highest level that can't be augmented, and a new weapon or module
        /// only while a slot of its kind is free.
        /// </summary>
        public IEnumerable<Ability> GetRandomAbilities(int count)
        {
            AbilityController controller = PlayerPawn.player.abilityController;
            AbilityController.AbilityControllerData owned = controller.ProvideData();

            bool CanTake(Ability ability)
            {
                if (!ability.isUnlocked || ability.abilityType == AbilityType.Augmentation) return false;
                if (ability.IsMaxLevel && !ability.CanAugment) return false;
                if (owned.weapons.Contains(ability) || owned.modules.Contains(ability)) return true;
                return ability.abilityType switch
                {
                    AbilityType.Weapon => owned.weapons.Count < controller.MaxAbilitySlots,
                    AbilityType.Module => owned.modules.Count < controller.MaxAbilitySlots,
                    _ => true
                };
            }

            return abilities.Where(CanTake).OrderBy(_ => Random.value).Take(count).ToList();
        }
    }
}
