/*
 * Keeps the assignment set by AssignmentCard and raises the submit event with it on click;
 * ResearchLab submits it through the holder and refreshes.
 */
using Research;
using UI.Primitives;

namespace UI.Research
{
    internal class SubmitAssignmentButton : ButtonSubscriber
    {
        private Assignment assignment;

        public void SetAssignment(Assignment assignment)
        {
            this.assignment = assignment;
        }

        protected override void Payload()
        {
            AssignmentMessageBus.InvokeOnSubmitAssignment(assignment);
        }
    }
}
