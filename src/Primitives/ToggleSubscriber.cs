/*
 * Base for toggle behaviours: the editor finds the toggle on the same object, and Awake routes
 * every value change to the subclass's Payload.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Primitives
{
    public abstract class ToggleSubscriber : MonoBehaviour
    {
        [SerializeField] protected Toggle toggle;

        protected virtual void Awake() => 
            toggle.onValueChanged.AddListener(Payload);

        protected virtual void OnValidate() => 
            toggle = GetComponent<Toggle>();

        protected abstract void Payload(bool isOn);
    }
}
