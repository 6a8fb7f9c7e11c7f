/*
 * Shows another object after a delay while this one is hovered or selected, and hides it at once
 * on exit, deselect, disable or Awake. Each Show starts a coroutine that activates the object
 * after hoverDelay seconds. Hide stops all of this component's coroutines, so a pending show is
 * cancelled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public class ShowOtherOnHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        [SerializeField] protected GameObject other;
        [SerializeField] private float hoverDelay = 0.5f;

        protected virtual void Awake()
        {
            Hide();
        }

        private void OnDisable()
        {
            Hide();
        }

        public void OnSelect(BaseEventData eventData)
        {
            Show();
        }

        public void OnDeselect(BaseEventData eventData)
        {
            Hide();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Show();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Hide();
        }
        
        protected virtual void Show()
        {
            // Hover and selection each start their own coroutine, so two can be pending at once;
            // each one just activates the same object.
            StartCoroutine(ShowAfterHoverDelay());
        }

        private void Hide()
        {
            StopAllCoroutines();
            other.SetActive(false);
        }
        
        private IEnumerator ShowAfterHoverDelay()
        {
            // WaitForSeconds runs on scaled time, so while Time.timeScale is 0 the object does not
            // appear.
            yield return new WaitForSeconds(hoverDelay);
            other.SetActive(true);
        }
    }
}
