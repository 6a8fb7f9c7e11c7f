/*
 * Sequences the critical-task intro UI on each warning event: the warning shows for two seconds,
 * then the dialog box, and five seconds later the status display. Every warning starts its own
 * coroutine, so overlapping warnings run interleaved sequences.
 */
using System.Collections;
using Missions.CriticalTasks;
using UnityEngine;

namespace UI.CriticalTasks
{
    public class CriticalTaskUISequencer : MonoBehaviour
    {
        [SerializeField] private CriticalTaskWarning warning;
        [SerializeField] private CriticalTaskDialogBox dialogBox;
        [SerializeField] private CriticalTaskStatusDisplay statusDisplay;
        
        private void Awake() => 
            CriticalTaskMessageBus.CriticalTaskWarning += OnCriticalTaskWarning;

        private void OnDestroy() =>
            CriticalTaskMessageBus.CriticalTaskWarning -= OnCriticalTaskWarning;

        private void OnCriticalTaskWarning(CriticalTask criticalTask) =>
            StartCoroutine(SequenceCriticalTaskStart(criticalTask));

        private IEnumerator SequenceCriticalTaskStart(CriticalTask criticalTask)
        {
            warning.ShowWarning();
            // These waits use scaled time, so the sequence stalls while Time.timeScale is zero.
            yield return new WaitForSeconds(2); // hardcoded blinking time
            warning.Hide();
            dialogBox.ShowCriticalTaskDialogBoxForDuration(criticalTask);
            yield return new WaitForSeconds(5); // hardcoded dialog duration
            statusDisplay.ShowStatusDisplay(criticalTask);
        }
    }
}
