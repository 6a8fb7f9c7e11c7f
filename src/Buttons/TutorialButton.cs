/*
 * Raises the tutorial event on the message bus when clicked.
 */
namespace UI.Buttons
{
    using UI.Primitives;
    using Core.Messaging;

    public class TutorialButton : ButtonSubscriber
    {
        protected override void Payload() => MessageBus.InvokeOnTutorial();
    }
}
