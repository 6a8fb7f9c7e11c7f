/*
 * Runs the research screen. It keeps the previewed assignment and the category filter, and reacts
 * to five bus events by updating the holder where needed and then redrawing everything through
 * Refresh. Refresh redraws the preview panel, rebuilds the pooled list of all assignments that
 * pass the filter, fills the active slots and decides whether the accept button shows. On enable
 * it shows the tutorial if the facility is unvisited, loads agent unlock status and resets the tab
 * to Everything.
 */
using System.Collections.Generic;
using System.Linq;
using Pawn.Agents;
using Research;
using TeppichsTools.Creation.Pools;
using UnityEngine;

using static Research.Assignment;

namespace UI.Research
{
    public class ResearchLab : MonoBehaviour
    {
        [SerializeField]
        private AssignmentHolder assignmentHolder;
        [SerializeField]
        private AgentHolder agentHolder;
        [SerializeField]
        private List<AssignmentCard> activeAssignmentCards;
        [SerializeField]
        private AssignmentCard previewPanelAssignmentCard;
        [SerializeField]
        private AcceptPreviewedAssignmentButton acceptButton;
        [SerializeField]
        private AssignmentButton assignmentButtonPrefab;
        [SerializeField]
        private Transform cardPoolParent;
        [SerializeField]
        private GameObject tutorialPanel;

        private PrefabObjectPool<AssignmentButton> cardPool;
        private Assignment previewedAssignment;
        private AssignmentCategory currentlyViewedAssignmentCategory;

        private void Awake()
        {
            cardPool = new PrefabObjectPool<AssignmentButton>(assignmentButtonPrefab, cardPoolParent);
            AssignmentMessageBus.OnPreviewAssignment += OnPreviewAssignment;
            AssignmentMessageBus.OnAcceptPreviewedAssignment += OnAcceptPreviewedAssignment;
            AssignmentMessageBus.OnSubmitAssignment += OnSubmitAssignment;
            AssignmentMessageBus.OnDismissAssignment += OnDismissAssignment;
            AssignmentMessageBus.OnChangeAssignmentCategoryTab += OnChangeAssignmentCategoryTab;
        }

        private void OnEnable()
        {
            tutorialPanel.SetActive(!Core.Loading.PlayerPreferences.hasVisitedResearchFacility);
            agentHolder.LoadAgentUnlockStatus();
            // The handler is subscribed in Awake, so this broadcast also resets the filter here
            // and refreshes once, before the Refresh on the next line.
            AssignmentMessageBus.InvokeOnChangeAssignmentCategoryTab(AssignmentCategory.Everything);
            Refresh();
        }

        private void OnDestroy()
        {
            AssignmentMessageBus.OnPreviewAssignment -= OnPreviewAssignment;
            AssignmentMessageBus.OnAcceptPreviewedAssignment -= OnAcceptPreviewedAssignment;
            AssignmentMessageBus.OnSubmitAssignment -= OnSubmitAssignment;
            AssignmentMessageBus.OnDismissAssignment -= OnDismissAssignment;
            AssignmentMessageBus.OnChangeAssignmentCategoryTab -= OnChangeAssignmentCategoryTab;
        }

        private void OnPreviewAssignment(Assignment assignment)
        {
            previewedAssignment = assignment;
            Refresh();
        }

        private void OnAcceptPreviewedAssignment()
        {
            assignmentHolder.AcceptAssignment(previewedAssignment);
            // Clearing the preview after accepting closes the preview panel and hides the accept
            // button on the Refresh that follows.
            previewedAssignment = null;
            Refresh();
        }

        private void OnSubmitAssignment(Assignment assignment)
        {
            assignmentHolder.SubmitAssignment(assignment);
            Refresh();
        }

        private void OnDismissAssignment(Assignment assignment)
        {
            assignmentHolder.DismissAssignment(assignment);
            Refresh();
        }

        private void OnChangeAssignmentCategoryTab(AssignmentCategory assignmentCategory)
        {
            currentlyViewedAssignmentCategory = assignmentCategory;
            Refresh();
        }

        private void Refresh()
        {
            // The panel hides with no preview, and SetAssignment turns it back on otherwise.
            previewPanelAssignmentCard.SetCardActive(previewedAssignment != null);

            if (previewedAssignment != null)
            {
                previewPanelAssignmentCard.SetAssignment(previewedAssignment);
            }

            cardPool.ReleaseAll();

            foreach (Assignment assignment in assignmentHolder.allAssignments)
            {
                // The enum's default value means no filter; any other category keeps only
                // assignments of that category.
                if (currentlyViewedAssignmentCategory != default(AssignmentCategory))
                {
                    if (assignment.assignmentCategory != currentlyViewedAssignmentCategory)
                    {
                        continue;
                    }
                }

                cardPool.Next().SetAssignment(assignment);
            }

            // With 3 slots and 1 active assignment, slot 0 is filled and slots 1 and 2 show as
            // empty.
            for (int i = 0; i < activeAssignmentCards.Count; i++)
            {
                if (i < assignmentHolder.ActiveAssignments.Count)
                {
                    activeAssignmentCards[i].SetAssignment(assignmentHolder.ActiveAssignments[i]);
                }
                else
                {
                    activeAssignmentCards[i].SetCardActive(false);
                }
            }

            // The accept button needs a preview and a free active slot, and the previewed
            // assignment must be neither submitted nor in progress.
            acceptButton.gameObject.SetActive(previewedAssignment != null && assignmentHolder.HasEmptyActiveAssignmentSlot && !previewedAssignment.Submitted && !previewedAssignment.InProgress);
        }
    }
}
