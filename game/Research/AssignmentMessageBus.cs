/*
 * Static events that let research code announce assignment actions without the sender and its
 * receivers holding references to each other. A caller uses the matching Invoke method, and every
 * handler subscribed at that moment runs in the order it was added. With no subscribers, an Invoke
 * does nothing because the null-conditional call skips it. A handler stays registered until it is
 * removed.
 */
using System;

namespace Research
{
    public static class AssignmentMessageBus
    {
        public static event Action<Assignment> OnPreviewAssignment;
        public static event Action OnAcceptPreviewedAssignment;
        public static event Action<Assignment> OnSubmitAssignment;
        public static event Action<Assignment> OnDismissAssignment;
        public static event Action<Assignment.AssignmentCategory> OnChangeAssignmentCategoryTab;
        public static event Action OnUpdateAssignmentStatus;

        public static void InvokeOnPreviewAssignment(Assignment assignment) => OnPreviewAssignment?.Invoke(assignment);
        public static void InvokeOnAcceptPreviewedAssignment() => OnAcceptPreviewedAssignment?.Invoke();
        public static void InvokeOnSubmitAssignment(Assignment assignment) => OnSubmitAssignment?.Invoke(assignment);
        public static void InvokeOnDismissAssignment(Assignment assignment) => OnDismissAssignment?.Invoke(assignment);
        public static void InvokeOnChangeAssignmentCategoryTab(Assignment.AssignmentCategory category) => OnChangeAssignmentCategoryTab?.Invoke(category);
        public static void InvokeOnUpdateAssignmentStatus() => OnUpdateAssignmentStatus?.Invoke();
    }
}
