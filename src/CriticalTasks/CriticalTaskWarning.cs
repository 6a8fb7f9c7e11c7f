using UnityEngine;

namespace UI.CriticalTasks
{
    /// <summary>
    /// The blinking warning that a critical task is coming; the sequencer shows and hides it.
    /// </summary>
    public class CriticalTaskWarning : MonoBehaviour
    {
        public void ShowWarning() => gameObject.SetActive(true);

        public void Hide() => gameObject.SetActive(false);
    }
}
