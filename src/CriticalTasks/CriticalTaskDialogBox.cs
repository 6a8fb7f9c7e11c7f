using System.Collections;
using Missions.CriticalTasks;
using UnityEngine;
using UnityEngine.Localization.Components;

namespace UI.CriticalTasks
{
    /// <summary>
    /// Tells the task for a while, then hides itself. Scaled time, so a pause holds it open.
    /// </summary>
    public class CriticalTaskDialogBox : MonoBehaviour
    {
        [SerializeField] private LocalizeStringEvent descriptionText;
        [SerializeField] private float duration = 5f;

        public void ShowCriticalTaskDialogBoxForDuration(CriticalTask criticalTask)
        {
            gameObject.SetActive(true);
            descriptionText.StringReference = criticalTask.description;
            StopAllCoroutines();
            StartCoroutine(HideAfterDuration());
        }

        private IEnumerator HideAfterDuration()
        {
            yield return new WaitForSeconds(duration);
            gameObject.SetActive(false);
        }
    }
}
