/*
 * A draft card for one ability. SetEntry fills the name, icon, type label and sprite, colors,
 * level label and description from the ability and the shared SlotDisplaySetup. Abilities that can
 * be augmented get the augmentation type label, sprite and description instead. When chosen, an
 * augmentable ability raises an event that switches the draft to its augmentation options; any
 * other ability gains a level and the draft closes.
 */
using Core.Loading;
using Pawn.Effects.Abilities;
using TMPro;
using UI.Primitives;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace UI
{
    internal class AbilityDraftEntry : DraftEntry
    {
        [SerializeField] protected LocalizeStringEvent levelText;
        [SerializeField] protected LocalizeStringEvent typeText;
        [SerializeField] protected TMP_Text typeTextMesh;
        [SerializeField] protected Image typeImage;
        [SerializeField] protected Sprite levelButtonSprite;
        [SerializeField] protected Sprite augmentationButtonSprite;
        [SerializeField] private SlotDisplaySetup slotDisplaySetup;
        public void SetEntry(Ability ability)
        {
            entry = ability;
            nameText.StringReference = ability.inGameName;
            icon.sprite = ability.sprite;
            typeText.StringReference = slotDisplaySetup.GetTypeStringForAbility(ability);
            typeTextMesh.color = ability.pickedBackgroundColor.color;
            typeImage.sprite = slotDisplaySetup.GetTypeSpriteForAbility(ability);
            // Augmentation-type abilities hide both the type image and, a few lines below, the
            // level text.
            typeImage.enabled = ability.abilityType != AbilityType.Augmentation;
            background.sprite = ability.CanAugment ? augmentationButtonSprite : levelButtonSprite;
            background.color = ability.pickedBackgroundColor.color;
            levelText.StringReference = slotDisplaySetup.GetLevelStringForAbilityUpgrade(ability);
            levelText.gameObject.SetActive(ability.abilityType != AbilityType.Augmentation);
            // The else branch overwrites the type text and sprite set above, so the defaults must
            // be assigned first and the augmentation values after.
            if (!ability.CanAugment)
            {
                descriptionText.StringReference = ability.Description;
            }
            else
            {
                typeText.StringReference = slotDisplaySetup.AugmentationString;
                typeImage.sprite = slotDisplaySetup.AugmentationSprite;
                descriptionText.StringReference = ability.augmentationDescription;
            }
        }

        protected override void ChooseEntry()
        {
            //null protection
            if (entry == null || Player == null || Player.abilityController == null)
                return;
            
            // This path returns without CloseDraft, so no choose sound plays and no pick is
            // announced; the draft stays open to show the augmentation choices.
            if(entry.CanAugment)
            {
                DraftMessageBus.InvokeOnShowAbilityAugmentationOptions(entry);
                return;
            }

            Player.abilityController.AddAbilityLevel(entry);
            CloseDraft();
        }
        
    }
}
