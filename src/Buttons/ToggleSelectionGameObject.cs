/*
 * Shows a highlight object while the Selectable is selected or hovered, and hides it on deselect,
 * pointer exit or disable. A non-interactable Selectable never turns the highlight on, though
 * leaving it still turns it off.
 */
namespace UI.Buttons
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    [RequireComponent(typeof(Selectable))]
    public class ToggleSelectionGameObject : MonoBehaviour, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private GameObject selectionGameObject;
        [SerializeField] private Selectable selectable;

        private void OnValidate()
        {
            this.selectable = this.GetComponent<Selectable>();
        }

        private void Awake()
        {
            // The highlight starts hidden, so it appears only after a select or hover event.
            this.selectionGameObject.SetActive(false);
        }

        private void OnDisable()
        {
            // Hiding on disable stops a stale highlight from showing when the object is enabled
            // again without being selected.
            this.selectionGameObject.SetActive(false);
        }

        public void OnSelect(BaseEventData eventData) => ActivateSelectionObject();

        public void OnDeselect(BaseEventData eventData) => this.selectionGameObject.SetActive(false);

        public void OnPointerEnter(PointerEventData eventData) => ActivateSelectionObject();

        public void OnPointerExit(PointerEventData eventData) => this.selectionGameObject.SetActive(false);

        private void ActivateSelectionObject()
        {
            if (this.selectable.interactable)
            {
                this.selectionGameObject.SetActive(true);
            }
        }
    }
}
