/*
 * Raises the menu-button event on the UI message bus when the payload runs.
 */
using Core.Messaging.UI;
using UI.Primitives;

namespace UI.Buttons
{
    internal class MenuButton : ButtonSubscriber
    {
        protected override void Payload() => UIMessageBus.InvokeMenuButton();
    }
}
