/*
 * Keeps the HUD's module and weapon slot rows in step with the player's abilities. On enable, it
 * draws the current snapshot and clears highlights. It then redraws whenever the ability
 * controller reports a change, highlights one slot while the draft hovers an entry, and clears
 * highlights once an entry is picked. The slot lists are rebuilt from the two parents in the
 * editor.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Messaging;
using Pawn;
using Pawn.Effects.Abilities;
using Pawn.Effects.Senders;
using Pawn.Player;
using UnityEngine;
using UnityEngine.Serialization;

namespace UI
{
    public class GameSlotDisplayController : MonoBehaviour
    {
        [SerializeField] private Transform boosterSlotParent;
        [SerializeField] private Transform weaponSlotParent;
        [SerializeField] private List<GameSlotDisplay> boosterSlotDisplays;
        [SerializeField] private List<GameSlotDisplay> weaponSlotDisplays;

        private Player Player => Player.player;

        private void OnEnable()
        {
            // The change event covers only later changes, so the current state is drawn here
            // first.
            DisplayData(Player.abilityController.ProvideData());
            HideAllHighlights();
            DraftMessageBus.ShowDraftHoverPreview += OnDraftPreview;
            AbilityController.AbilityChanged += DisplayData;
            GameplayMessageBus.DraftEntryPicked += HideAllHighlights;
        }

        private void OnDisable()
        {
            DraftMessageBus.ShowDraftHoverPreview -= OnDraftPreview;
            AbilityController.AbilityChanged -= DisplayData;
            GameplayMessageBus.DraftEntryPicked -= HideAllHighlights;
        }

        private void OnValidate()
        {
            // List order follows the children's order in the hierarchy, which sets which display
            // is index 0.
            boosterSlotDisplays = boosterSlotParent.GetComponentsInChildren<GameSlotDisplay>().ToList();
            weaponSlotDisplays = weaponSlotParent.GetComponentsInChildren<GameSlotDisplay>().ToList();
        }

        private void DisplayData(AbilityController.AbilityControllerData data)
        {
            void FillDisplays(List<GameSlotDisplay> displays, List<Ability> abilities)
            {
                for (int i = 0; i < displays.Count; i++)
                {
                    // Example: with 6 displays and 2 abilities, indices 0 and 1 get abilities and
                    // 2 to 5 get null.
                    displays[i].SetData(i < abilities.Count ? abilities[i] : null);
                }
            }
            void DisableUnusedSlots(List<GameSlotDisplay> displays, int maxSlots)
            {
                // The bound is fixed at 6 rather than displays.Count, so each list needs at least
                // 6 displays. With MaxAbilitySlots of 4, displays 4 and 5 are locked.
                for (int i = 0; i < 6; i++)
                {
                    if(i >= maxSlots)
                        displays[i].Lock();
                }
            }
            
            // Both rows take the limit from the live controller, not from the data passed in.
            DisableUnusedSlots(boosterSlotDisplays, Player.abilityController.MaxAbilitySlots);
            DisableUnusedSlots(weaponSlotDisplays, Player.abilityController.MaxAbilitySlots);
            
            // Modules are drawn in the booster row.
            FillDisplays(boosterSlotDisplays, data.modules);
            FillDisplays(weaponSlotDisplays, data.weapons);
            

        }

        private void OnDraftPreview(AbilityType type, int slotId)
        {
            // Clearing first leaves exactly one highlighted slot; other ability types end with
            // none, and slotId is used directly as the index.
            HideAllHighlights();
            switch (type)
            {
                case AbilityType.Module:
                    boosterSlotDisplays[slotId].Highlight(true);
                    break;
                case AbilityType.Weapon:
                    weaponSlotDisplays[slotId].Highlight(true);
                    break;
            }
        }
        void HideSlotHighlights(List<GameSlotDisplay> displays)
        {
            foreach (var slot in displays)
            {
                slot.Highlight(false);
            }
        }

        void HideAllHighlights()
        {
            HideSlotHighlights(boosterSlotDisplays);
            HideSlotHighlights(weaponSlotDisplays);
        }
    }
}
