/*
 * Shows a critical task's description until the CriticalTaskMessageBus reports a success or
 * failure, then deactivates itself. Subscribing in OnEnable and unsubscribing in OnDisable means
 * it listens only while active. ShowStatusDisplay activates the object before setting the text, so
 * it is already listening by then if its parents are active.
 */
using Missions.CriticalTasks;
using UnityEngine;
using UnityEngine.Localization.Components;

namespace UI.CriticalTasks
{
    /// <summary>
    /// Keeps the running task in view until it succeeds or fails.
    /// </summary>
    public class CriticalTaskStatusDisplay : MonoBehaviour
    {
        [SerializeField] private LocalizeStringEvent descriptionText;

        private void OnEnable()
        {
            CriticalTaskMessageBus.CriticalTaskSuccess += Hide;
            CriticalTaskMessageBus.CriticalTaskFailure += Hide;
        }

        private void OnDisable()
        {
            CriticalTaskMessageBus.CriticalTaskSuccess -= Hide;
            CriticalTaskMessageBus.CriticalTaskFailure -= Hide;
        }

        public void ShowStatusDisplay(CriticalTask criticalTask)
        {
            gameObject.SetActive(true);
            descriptionText.StringReference = criticalTask.description;
        }

        private void Hide() => gameObject.SetActive(false);
    }
}
