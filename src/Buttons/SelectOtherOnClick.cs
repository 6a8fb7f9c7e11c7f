/*
 * On click, moves focus to the first active Selectable in the list and registers this button as
 * the fallback on that target's SelectOtherOnDisable.
 */
using UI.Primitives;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Buttons
{
    public class SelectOtherOnClick : ButtonSubscriber
    {
        public Selectable[] selectables = new Selectable[1];

        protected override void Payload()
        {
            foreach (Selectable selectable in this.selectables)
            {
                // Only the first active entry counts: if it is not interactable, the method still
                // returns without selecting anything.
                if (selectable.gameObject.activeInHierarchy)
                {
                    if (selectable.interactable)
                    {
                        selectable.Select();

                        SelectOtherOnDisable selectOtherOnDisable =
                            selectable.gameObject.GetComponent<SelectOtherOnDisable>();
                        if (selectOtherOnDisable != null)
                        {
                            selectOtherOnDisable.SetOther(this.button);
                        }
                    }

                    return;
                }
            }

            // Reached only when no entry in the list is active.
            UnityEngine.Debug.LogWarning("Selectable not active!");
        }
    }
}
