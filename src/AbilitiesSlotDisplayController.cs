/*
 * Fills paired weapon and module slot widgets from a snapshot of the player's ability controller.
 * For each index, both slots are hidden past the controller's slot limit. Otherwise a slot is
 * marked empty if the snapshot has no ability there, or it shows the ability's current sprite and
 * a level label from the shared setup asset. Nothing here subscribes to changes, so FillSlots must
 * be called whenever the display should refresh.
 */
using System.Collections.Generic;
using Pawn;
using Pawn.Effects.Abilities;
using Pawn.Effects.Senders;
using Pawn.Player;
using UnityEngine;
using UnityEngine.Serialization;

namespace UI
{
    public class AbilitiesSlotDisplayController : MonoBehaviour
    {
        [SerializeField] private List<SlotDisplay> weaponSlots;
        [SerializeField] private List<SlotDisplay> moduleSlots;


        [SerializeField] private SlotDisplaySetup slotDisplaySetup;

        /// <summary>
        /// Fills the ability slots with the respective data
        /// </summary>
        public void FillSlots()
        {
            AbilityController controller = Player.player.abilityController;
            AbilityController.AbilityControllerData data = controller.ProvideData();
            // The loop counts weaponSlots but indexes moduleSlots with the same i, so moduleSlots
            // needs at least as many entries. For example, with 6 weapon slots and MaxAbilitySlots
            // of 4, indices 4 and 5 are hidden.
            for (int i = 0; i < weaponSlots.Count; i++)
            {
                // A slot deactivated here is not reactivated by this method if the limit later
                // grows.
                if (i >= controller.MaxAbilitySlots)
                {
                    weaponSlots[i].gameObject.SetActive(false);
                    moduleSlots[i].gameObject.SetActive(false);
                    continue;
                }
                

                if (i >= data.weapons.Count)
                {
                    weaponSlots[i].UseSlot(false, null);
                }
                else
                {
                    var ability = data.weapons[i];
                    weaponSlots[i].UseSlot(true, ability.CurrentSprite);
                    weaponSlots[i].SetLevelText(slotDisplaySetup.GetLevelStringForAbility(ability), ability.level);
                }

                if (i >= data.modules.Count)
                {
                    moduleSlots[i].UseSlot(false, null);
                }
                else
                {
                    Ability module = data.modules[i];
                    moduleSlots[i].UseSlot(true, module.CurrentSprite);
                    moduleSlots[i].SetLevelText(slotDisplaySetup.GetLevelStringForAbility(module), module.level);
                }
            }
        }

    }
}
