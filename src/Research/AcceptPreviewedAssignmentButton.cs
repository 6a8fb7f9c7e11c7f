/*
 * A click raises the accept-previewed event, and ResearchLab accepts whichever assignment it last
 * received as a preview.
 */
using Research;
using UI.Primitives;

namespace UI.Research
{
    internal class AcceptPreviewedAssignmentButton : ButtonSubscriber
    {
        protected override void Payload()
        {
            AssignmentMessageBus.InvokeOnAcceptPreviewedAssignment();
        }
    }
}
