/*
 * Draws one category tab. A click broadcasts the tab's category on the assignment bus. Every tab
 * hears the broadcast and shows its text and highlight only when the category matches its own.
 */
using Research;
using UI.Primitives;
using UnityEngine;

namespace UI.Research
{
    public class AssignmentCategoryTabButton : ButtonSubscriber
    {
        [SerializeField]
        private Assignment.AssignmentCategory assignmentCategory;
        [SerializeField]
        private GameObject tabText;
        [SerializeField]
        private GameObject highlightIndicator;

        private Assignment.AssignmentCategory currentCategory;
        private bool isHighlighted;

        protected override void Awake()
        {
            base.Awake();
            isHighlighted = false;

            AssignmentMessageBus.OnChangeAssignmentCategoryTab += SetCategory;
        }

        private void OnDestroy()
        {
            AssignmentMessageBus.OnChangeAssignmentCategoryTab -= SetCategory;
        }

        protected override void Payload()
        {
            AssignmentMessageBus.InvokeOnChangeAssignmentCategoryTab(assignmentCategory);
        }

        private void SetCategory(Assignment.AssignmentCategory assignmentCategory)
        {
            // currentCategory starts as the enum's default value, so a repeat of the same
            // category, including a first broadcast of that default, changes nothing here.
            if (assignmentCategory == currentCategory)
            {
                return;
            }
            currentCategory = assignmentCategory;
            isHighlighted = this.assignmentCategory == currentCategory;

            tabText.SetActive(isHighlighted);
            highlightIndicator.SetActive(isHighlighted);
        }
    }
}
