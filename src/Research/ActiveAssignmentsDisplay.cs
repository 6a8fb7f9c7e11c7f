/*
 * Lists the holder's active assignments in a fixed set of displays, filling one display per frame,
 * and hides itself when there are none. It refreshes on enable and on every assignment status
 * update. While hidden, an update only re-activates it, and the OnEnable that follows does the
 * actual refresh.
 */
using System.Collections;
using System.Collections.Generic;
using Research;
using UnityEngine;

namespace UI.Research
{
    public class ActiveAssignmentsDisplay : MonoBehaviour
    {
        [SerializeField]
        private AssignmentHolder assignmentHolder;
        [SerializeField]
        private List<AssignmentDisplay> assignmentDisplays = new List<AssignmentDisplay>();

        private void Awake()
        {
            AssignmentMessageBus.OnUpdateAssignmentStatus += Refresh;
        }

        private void OnEnable()
        {
            Refresh();
        }

        private void OnDestroy()
        {
            AssignmentMessageBus.OnUpdateAssignmentStatus -= Refresh;
        }

        private void Refresh()
        {
            // Hidden while there were none, it shows itself again, and OnEnable refreshes it.
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                return;
            }

            // Stopping first means a fill already in progress is replaced rather than left running
            // beside the new one.
            StopAllCoroutines();
            StartCoroutine(RefreshAssignmentsSlowly());
        }

        private IEnumerator RefreshAssignmentsSlowly()
        {
            if (assignmentHolder.ActiveAssignments.Count == 0)
            {
                // Turning itself off ends its coroutines; the next status update or OnEnable
                // refreshes again.
                gameObject.SetActive(false);
                yield break;
            }

            // With 3 displays and 2 active assignments, displays 0 and 1 are filled and display 2
            // is hidden, one display per frame; assignments beyond the display count are not
            // shown.
            for (int i = 0; i < assignmentDisplays.Count; i++)
            {
                bool shouldShow = i < assignmentHolder.ActiveAssignments.Count;
                assignmentDisplays[i].gameObject.SetActive(shouldShow);

                if (shouldShow)
                {
                    assignmentDisplays[i].SetAssignment(assignmentHolder.ActiveAssignments[i]);
                }

                yield return null;
            }
        }
    }
}
