/*
 * Base class for draft cards. A button press reaches Payload, which calls the overridable
 * ChooseEntry. Subclasses fill the shared fields and entry and call CloseDraft, which plays the
 * choose clip and announces the pick. Both keyboard or gamepad selection and pointer hover report
 * the entry as hovered on the draft bus; deselect and pointer exit do nothing.
 */
using Core.Messaging;
using Pawn.Effects.Abilities;
using Pawn.Player;
using TMPro;
using UI.Primitives;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Components;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace UI
{
    internal class DraftEntry : ButtonSubscriber, ISelectHandler, IPointerEnterHandler, IDeselectHandler, IPointerExitHandler
    {
        #region Fields
        [SerializeField] protected LocalizeStringEvent nameText;
        [SerializeField] protected Image icon;
        [SerializeField] protected LocalizeStringEvent descriptionText;
        [SerializeField] protected Image background;
        [SerializeField] protected AudioClip chooseClip;

        /// <summary>
        /// Ability shown by this card, set by the subclasses' fill methods; hover events send it
        /// even if it is still null.
        /// </summary>
        protected Ability entry;
        #endregion

        protected Player Player => Player.player;

        protected virtual void ChooseEntry()
        {
        }
        protected void CloseDraft()
        {
            MessageBus.InvokePlayAudio(chooseClip);
            GameplayMessageBus.InvokePickDraftEntry();
        }

        protected override void Payload()
        {
            ChooseEntry();
        }

        #region UI Events

        public void OnSelect(BaseEventData eventData)
        {
            DraftMessageBus.InvokeOnHoverAbility(entry);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            DraftMessageBus.InvokeOnHoverAbility(entry);
        }


        public void OnDeselect(BaseEventData eventData)
        {
        }
        
        public void OnPointerExit(PointerEventData eventData)
        {
        }


        #endregion
    }
}
