/*
 * Base for buttons whose click runs a subclass's Payload: Awake registers the listener, and
 * OnValidate fills the button from the same GameObject. Subclasses that override Awake must call
 * base.Awake, or clicks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Primitives
{
    public abstract class ButtonSubscriber : MonoBehaviour
    {
        [SerializeField]
        protected Button button;

        protected abstract void Payload();
        protected virtual void Awake()
        {
            button.onClick.AddListener(Payload);
        }

        protected virtual void OnValidate()
        {
            button = GetComponent<Button>();
        }
    }
}
