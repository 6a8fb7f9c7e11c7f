/*
 * Moves focus to a fallback Selectable when a click leaves this button disabled or
 * non-interactable.
 */
namespace UI.Buttons
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    public class SelectOtherOnDisable : MonoBehaviour
    {
        [SerializeField] private Selectable other;

        /// <summary>
        /// OnValidate sets this field in the editor, and because it is serialized but hidden, the
        /// reference is ready at runtime without a lookup.
        /// </summary>
        [SerializeField, HideInInspector] private Button button;

        private void OnValidate()
        {
            this.button = this.GetComponent<Button>();
        }

        private void OnEnable()
        {
            this.button.onClick.AddListener(this.OnClickButton);
        }

        private void OnDisable()
        {
            this.button.onClick.RemoveListener(this.OnClickButton);
        }

        public void SetOther(Selectable selectable)
        {
            this.other = selectable;
        }

        private void OnClickButton()
        {
            // A coroutine cannot start on an inactive object, so the check is scheduled only while
            // the component is active and enabled.
            if (this.isActiveAndEnabled)
            {
                this.StartCoroutine(this.DelayedCheckForButtonValidity());
            }
        }

        private IEnumerator DelayedCheckForButtonValidity()
        {
            // Waiting one frame lets changes made during the click, such as the button becoming
            // non-interactable, settle before the check.
            yield return null;
            if (!this.button.enabled || !this.button.interactable)
            {
                this.other.Select();
            }
        }
    }
}
