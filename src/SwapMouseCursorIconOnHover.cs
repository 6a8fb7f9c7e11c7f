/*
 * Swaps the hardware cursor to one set of values while the pointer is over this object, and back
 * to the default set on exit or on request.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public class SwapMouseCursorIconOnHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private CursorValues cursor;
        [SerializeField] private CursorValues defaultCursor;

        public void OnPointerEnter(PointerEventData eventData)
        {
            SetCursor(cursor);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            SetCursor(defaultCursor);
        }

        private void SetCursor(CursorValues cursor)
        {
            // A missing set falls back to a null texture at hotspot zero, which makes Unity use
            // the system cursor.
            if (cursor == null)
            {
                cursor = new CursorValues { cursorTexture = null, cursorHotspot = Vector2.zero };
            }
            Cursor.SetCursor(cursor.cursorTexture, cursor.cursorHotspot, CursorMode.Auto);
        }
        
        public void SetCursorToDefault()
        {
            SetCursor(defaultCursor);
        }
    }
}
