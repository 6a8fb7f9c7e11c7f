/*
 * Holds a serializable category-to-sprite dictionary and the list entry for one assignment. The
 * entry shows the title, the icons, markers for in-progress and submitted, and a segmented
 * progress bar of completed objectives. A click previews the assignment on the bus and lights this
 * entry's highlight. Every entry hears the preview and clears its highlight, so only the clicked
 * one stays lit.
 */
using System.Collections.Generic;
using System.Linq;
using Research;
using TeppichsTools.Data;
using UI.Primitives;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

namespace UI.Research
{
    /// <summary>
    /// Marked serializable so the field of this type can be stored with the component.
    /// </summary>
    [System.Serializable]
    public class AssignmentCategorySpriteDictionary : UnitySerializedDictionary<Assignment.AssignmentCategory, Sprite>
    {

    }

    public class AssignmentButton : ButtonSubscriber
    {
        [SerializeField]
        private LocalizeStringEvent titleText;
        [SerializeField]
        private Image iconImage;
        [SerializeField]
        private AssignmentCategorySpriteDictionary spriteDictionary = new AssignmentCategorySpriteDictionary();
        [SerializeField]
        private List<Image> objectiveProgressBarSegments;
        [SerializeField]
        private GameObject assignmentInProgressObject;
        [SerializeField]
        private GameObject assignmentSubmittedObject;
        [SerializeField]
        private GameObject progressBarObject;
        [SerializeField]
        private GameObject highlightIndicator;
        /// <summary>
        /// Segments for objectives that are not yet completed use this color, white at 10 percent
        /// alpha by default.
        /// </summary>
        [SerializeField]
        private Color incompleteObjectiveProgressBarColor = new Color(1f, 1f, 1f, 0.1f);
        [SerializeField]
        private Image assignmentCategoryIcon;

        private Assignment assignment;

        protected override void Awake()
        {
            base.Awake();
            AssignmentMessageBus.OnPreviewAssignment += Deselect;
        }

        private void OnDestroy()
        {
            AssignmentMessageBus.OnPreviewAssignment -= Deselect;
        }

        protected override void Payload()
        {
            Select();
        }

        public void SetAssignment(Assignment assignment)
        {
            this.assignment = assignment;

            titleText.StringReference = assignment.title;
            iconImage.sprite = assignment.sprite;
            assignmentInProgressObject.SetActive(assignment.InProgress);
            assignmentSubmittedObject.SetActive(assignment.Submitted);
            progressBarObject.SetActive(!assignment.Submitted);
            // Every category an assignment can have needs an entry in spriteDictionary.
            assignmentCategoryIcon.sprite = spriteDictionary[assignment.assignmentCategory];

            int amount = assignment.objectives.Count(x => x.Completed);

            // With 5 segments, 3 objectives and 2 completed, segments 0 and 1 are white, segment 2
            // is faded and segments 3 and 4 are hidden; objectives beyond the segment count have
            // no segment.
            for (int i = 0; i < objectiveProgressBarSegments.Count; i++)
            {
                objectiveProgressBarSegments[i].gameObject.SetActive(i < assignment.objectives.Count);
                objectiveProgressBarSegments[i].color = i < amount ? Color.white : incompleteObjectiveProgressBarColor;
            }
        }

        public void Select()
        {
            // The broadcast runs first and clears every highlight, including this one, and the
            // next line then lights this entry alone.
            AssignmentMessageBus.InvokeOnPreviewAssignment(assignment);
            highlightIndicator.SetActive(true);
        }

        /// <summary>
        /// The argument is ignored, so any preview clears this highlight.
        /// </summary>
        public void Deselect(Assignment assignment)
        {
            highlightIndicator.SetActive(false);
        }
    }
}
