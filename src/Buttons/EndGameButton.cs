/*
 * Signals game over with a false flag, then requests the result screen, in that order.
 */
using Core.Messaging;
using UI.Primitives;
using UnityEngine;

namespace UI.Buttons
{
    public class EndGameButton : ButtonSubscriber
    {
        protected override void Payload()
        {
            MessageBus.InvokeGameOver(false);
            MessageBus.InvokeOnResultScreen();
        }
    }
}
