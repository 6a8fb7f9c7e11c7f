/*
 * Gives focus to this object's Selectable every time the object is enabled; RequireComponent
 * guarantees that the Selectable exists.
 */
namespace UI.Buttons
{
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(Selectable))]
    public class SelectOnEnable : MonoBehaviour
    {
        private Selectable selectable;

        private void OnValidate()
        {
            this.selectable = this.GetComponent<Selectable>();
        }

        private void Awake()
        {
            // Awake fills the reference when OnValidate has not set it, so OnEnable always has a
            // Selectable to select.
            if (this.selectable == null)
            {
                this.selectable = this.GetComponent<Selectable>();
            }
        }

        private void OnEnable() => this.selectable.Select();
    }
}
