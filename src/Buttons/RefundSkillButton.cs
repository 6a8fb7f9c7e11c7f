/*
 * Raises the request to refund passive skills on the UI message bus when clicked.
 */
namespace UI.Buttons
{
    using UI.Primitives;

    public class RefundSkillButton : ButtonSubscriber
    {
        protected override void Payload()
        {
            Core.Messaging.UI.UIMessageBus.InvokeRefundPassiveSkillsButton();
        }
    }
}
