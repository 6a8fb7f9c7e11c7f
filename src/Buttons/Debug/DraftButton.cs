/*
 * Debug button that raises the draft event on the UI message bus when clicked.
 */
namespace UI.Buttons.Debug
{
    using UI.Primitives;
    using UnityEngine;

    public class DraftButton : ButtonSubscriber
    {
        protected override void Payload()
        {
            Core.Messaging.UI.UIMessageBus.InvokeDraftButton();
        }
    }
}
