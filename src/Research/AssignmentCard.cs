/*
 * Extends AssignmentDisplay with the description, an icon, and submit and dismiss buttons. It also
 * switches between its content and an optional empty placeholder. ResearchLab uses it both for the
 * preview panel and for each active slot, and calls SetCardActive(false) to show a slot as empty.
 */
using Research;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

namespace UI.Research
{
    public class AssignmentCard : AssignmentDisplay
    {
        [SerializeField]
        private LocalizeStringEvent descriptionText;
        [SerializeField]
        private Image iconImage;
        [SerializeField]
        private SubmitAssignmentButton submitButton;
        [SerializeField]
        private DismissAssignmentButton dismissButton;
        [SerializeField]
        private GameObject cardContent;
        [SerializeField]
        private GameObject noContent;

        public void SetCardActive(bool active = true)
        {
            cardContent.SetActive(active);

            // The placeholder is optional; cards without one only hide their content.
            if (noContent != null)
            {
                noContent.SetActive(!active);
            }
        }


        public override void SetAssignment(Assignment assignment)
        {
            base.SetAssignment(assignment);
            descriptionText.StringReference = assignment.description;
            iconImage.sprite = assignment.sprite;

            // Cards without a dismiss button set up neither button, so only cards that have one
            // may carry both.
            if (dismissButton != null)
            {
                submitButton.SetAssignment(assignment);
                dismissButton.SetAssignment(assignment);

                // Submit shows for a completed, unsubmitted assignment, and dismiss shows for one
                // that is in progress, not completed and unsubmitted; the two conditions never
                // both hold.
                submitButton.gameObject.SetActive(!assignment.Submitted && assignment.Completed);
                dismissButton.gameObject.SetActive(!assignment.Submitted && !assignment.Completed && assignment.InProgress);
            }
            SetCardActive(true);
        }
    }
}
