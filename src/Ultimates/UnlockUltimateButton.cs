/*
 * A button that buys the currently selected ultimate. Its parent panel is shown only while a
 * locked ultimate is selected. On a press it pays the unlock cost through CurrencyHelper, unlocks
 * the ultimate in the holder and broadcasts the unlock on UltimateMessageBus.
 */
using Pawn.Ultimates;
using UI.Primitives;
using UnityEngine;

namespace UI.Ultimates
{
    public class UnlockUltimateButton : ButtonSubscriber
    {
        [SerializeField] private UltimateHolder ultimateHolder;

        /// <summary>
        /// Follows every selection, including null.
        /// </summary>
        private Ultimate currentUltimate;

        protected override void Awake()
        {
            base.Awake();
            // Subscribed from Awake to OnDestroy, so selections still arrive while the hidden
            // parent keeps this object inactive, and those selections are what show the panel
            // again.
            UltimateMessageBus.OnSelectUltimate += OnSelectUltimate;
        }

        private void OnDestroy()
        {
            UltimateMessageBus.OnSelectUltimate -= OnSelectUltimate;
        }

        protected override void Payload()
        {
            // Nothing changes when the payment does not go through.
            if (!GameState.CurrencyHelper.PayCurrency(currentUltimate.unlockCost))
            {
                return;
            }
            
            // The panel is hidden before the unlock is broadcast. Listeners that react by
            // selecting the ultimate again see it unlocked, which keeps the panel hidden.
            transform.parent.gameObject.SetActive(false);
            
            ultimateHolder.UnlockUltimate(currentUltimate);
            UltimateMessageBus.InvokeOnUnlockUltimate(currentUltimate);
        }

        private void OnSelectUltimate(Ultimate ultimate)
        {
            currentUltimate = ultimate;
            // A null selection hides the panel, so Payload never reads a null currentUltimate.
            transform.parent.gameObject.SetActive(ultimate != null && !ultimate.isUnlocked);
        }
    }
}
