/*
 * Asks the message bus to toggle the game's pause state whenever the payload runs.
 */
using Core.Messaging;
using UI.Primitives;

namespace UI.Buttons
{
    internal class PauseButton : ButtonSubscriber
    {
        protected override void Payload() => 
            MessageBus.InvokeToggleGamePause();
    }
}
