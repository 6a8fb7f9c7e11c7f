/*
 * Shows an assignment's title and category sprite, and fills a fixed list of objective rows over
 * several frames. SetAssignment is virtual; AssignmentCard calls it before adding its own fields.
 */
using System.Collections;
using System.Collections.Generic;
using Research;

using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

namespace UI.Research
{
    public class AssignmentDisplay : MonoBehaviour
    {
        [SerializeField]
        private LocalizeStringEvent titleText;
        [SerializeField]
        protected AssignmentCategorySpriteDictionary spriteDictionary = new AssignmentCategorySpriteDictionary();
        [SerializeField]
        private Image categoryImage;
        [SerializeField]
        private List<ObjectiveStatusDisplay> objectiveStatusDisplays;

        public virtual void SetAssignment(Assignment assignment)
        {
            titleText.StringReference = assignment.title;
            categoryImage.sprite = spriteDictionary[assignment.assignmentCategory];

            // Stopping the previous fill keeps an older one from overwriting rows after a quick
            // change of assignment.
            StopAllCoroutines();
            StartCoroutine(SetAssignmentObjectivesSlowly(assignment));
        }

        private IEnumerator SetAssignmentObjectivesSlowly(Assignment assignment)
        {
            // The coroutine waits a frame only after a shown row; with 4 rows and 2 objectives,
            // rows 0 and 1 take one frame each, and rows 2 and 3 are hidden in the frame the
            // coroutine resumes.
            for (int i = 0; i < objectiveStatusDisplays.Count; i++)
            {
                bool shouldShow = i < assignment.objectives.Count;
                objectiveStatusDisplays[i].gameObject.SetActive(shouldShow);

                if (shouldShow)
                {
                    objectiveStatusDisplays[i].SetObjective(assignment.objectives[i]);
                    yield return null;
                }
            }
        }
    }
}
