/*
 * A draft card for one augmentation of an ability: it shows the augmentation's name, description
 * and icon over the ability's color, and when chosen applies that augmentation by index and closes
 * the draft.
 */
using Core.LoadingScreen;
using Pawn.Effects.Abilities;

namespace UI
{
    internal class AugmentationDraftEntry : DraftEntry
    {
        /// <summary>
        /// Position in the parent ability's Augmentations array; entry holds the ability itself, so
        /// both are needed for AugmentAbility.
        /// </summary>
        private int augIndex;

        public void SetAugmentationEntry(Ability ability, int augIndex)
        {
            entry = ability;
            var a = ability.Augmentations[augIndex];
            this.augIndex = augIndex;
            nameText.StringReference = a.inGameName;
            descriptionText.StringReference = a.Description;
            icon.sprite = a.sprite;
            background.color = ability.pickedBackgroundColor.color;
        }

        protected override void ChooseEntry()
        {
            //null protection
            if (entry == null || Player == null || Player.abilityController == null)
                return;
            
            Player.abilityController.AugmentAbility(entry, augIndex);
            CloseDraft();
                
        }
    }
}
