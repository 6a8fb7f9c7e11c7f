// Stand-in for UnityEngine.EventSystems, written for this project: the current EventSystem keeps the selected
// object and tells the handlers of the old and the new one (OnDeselect, OnSelect); the host sends pointer
// events to the handlers of an object. Only active and enabled components hear events, as in Unity.
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler
    {
    }

    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        /// <summary>
        /// Calls the handler on every active and enabled component of the object that has it; an exception
        /// is logged and the next handler goes on.
        /// </summary>
        public static void Execute<T>(GameObject target, System.Action<T> handler) where T : IEventSystemHandler
        {
            if (!target) return;
            foreach (var h in target.components.OfType<T>().ToArray())
                if (!(h is Behaviour b) || b.isActiveAndEnabled)
                    try
                    {
                        handler(h);
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogException(e);
                    }
        }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        private void OnEnable() => current = this;

        private void OnDisable()
        {
            if (current == this) current = null;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject) return;
            var data = new BaseEventData(this);
            var old = currentSelectedGameObject;
            currentSelectedGameObject = selected;
            ExecuteEvents.Execute<IDeselectHandler>(old, h => h.OnDeselect(data));
            ExecuteEvents.Execute<ISelectHandler>(selected, h => h.OnSelect(data));
        }
    }
}
