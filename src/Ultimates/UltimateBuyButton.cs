/*
 * A BuyButton that shows the unlock cost of the selected ultimate and hides itself when "no
 * ultimate" is selected.
 */
using Pawn.Ultimates;
using UI.Buttons;

namespace UI.Ultimates
{
    public class UltimateBuyButton : BuyButton
    {
        protected override void Awake()
        {
            base.Awake();
            // Subscribed from Awake to OnDestroy rather than from enable to disable, so selections
            // still reach it while its object is inactive.
            UltimateMessageBus.OnSelectUltimate += SelectUltimate;
        }

        private void OnDestroy()
        {
            UltimateMessageBus.OnSelectUltimate -= SelectUltimate;
        }

        private void SelectUltimate(Ultimate ultimate)
        {
            if (ultimate == null)
            {
                // A null selection hides the button. A later non-null selection only updates the
                // price and does not show the button again.
                gameObject.SetActive(false);
            }
            else
            {
                DisplayPrice(ultimate.unlockCost, false);
            }
        }
    }
}
