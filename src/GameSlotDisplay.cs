/*
 * One in-game ability slot icon. SetData shows an ability's sprite, level and augmented state, or
 * marks the slot empty. While enabled, it listens to the ability bus and reacts only to the
 * ability it holds: it sets the cooldown fill and restarts its animation when that ability fires.
 * Highlight and Lock toggle the highlight and locked overlays.
 */
using Pawn.Effects.Abilities;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;

namespace UI
{
    public class GameSlotDisplay : SlotDisplay
    {
        #region To the sides

        
        [SerializeField]
        private GameObject highlightEmpty;

        [SerializeField]
        private GameObject highlightUsed;

        [SerializeField]
        private GameObject augmented;

        [SerializeField]
        private GameObject lockedIcon;
        
        [SerializeField]
        private GameObject abilityTypeIcon;
        #endregion
        [SerializeField] 
        private Animation anim;

        [SerializeField]
        private Image fill;
        
        /// <summary>
        /// SetData(null) returns before this assignment, so the field keeps the previous ability.
        /// </summary>
        private Ability ability;


        private void OnValidate()
        {
            // Editor-time lookup of the first Animation on this object or its children.
            anim = GetComponentInChildren<Animation>();
        }


        private void OnEnable()
        {
            AbilityMessageBus.RefreshCooldown += RefreshCooldown;
            AbilityMessageBus.AbilityFire += OnCooldownOver;
        }

        private void OnDisable()
        {
            AbilityMessageBus.RefreshCooldown -= RefreshCooldown;
            AbilityMessageBus.AbilityFire -= OnCooldownOver;
        }

        public void SetData([CanBeNull]Ability ability)
        {

            bool emptySlot = ability == null;
            Sprite s = null;
            if (!emptySlot)
            {
                s = ability.CurrentSprite;
            }

            UseSlot(!emptySlot, s);
            if (emptySlot)
                return;
            this.ability = ability;
            SetLevelText(slotDisplaySetup.GetLevelStringForAbility(ability), ability.level);
            // The base used image and the augmented object swap, so exactly one of them shows for
            // a filled slot.
            used.enabled = !ability.IsAugmented;
            augmented.SetActive(ability.IsAugmented);


        }

        private void RefreshCooldown(Ability ability, float remaining)
        {
            // Every slot receives every broadcast; this reference check keeps only events for this
            // slot's ability.
            if (this.ability == null || this.ability != ability)
                return;
            // The value goes straight to fillAmount, which Image clamps to the 0 to 1 range.
            fill.fillAmount = remaining;
        }
        
        private void OnCooldownOver(Ability ability)
        {
            if (this.ability == null || this.ability != ability)
                return;
            fill.fillAmount = 0;

            
                
            // Stopping first makes Play restart the clip from its beginning even if it is still
            // running.
            anim.Stop();
            anim.Play();
        }

        public void Highlight(bool show)
        {
            highlightUsed.SetActive(show);
            highlightEmpty.SetActive(show);
        }

        public void Lock()
        {
            // Nothing in this class hides the lock icon again.
            lockedIcon.SetActive(true);
            abilityTypeIcon.SetActive(false);
        }
    }
}
