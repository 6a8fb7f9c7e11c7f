/*
 * Advances the tutorial on click and unpauses the game if it is paused.
 */
namespace UI.Buttons
{
    using Core.Messaging;
    using UI.Primitives;
    using UnityEngine;

    public class TutorialContinueButton : ButtonSubscriber
    {
        protected override void Payload()
        {
            MessageBus.InvokeOnTutorialContinue();
            // The pause is toggled only when the game is paused, so continuing never pauses a
            // running game.
            if (MessageBus.IsPaused)
            {
                MessageBus.InvokeToggleGamePause();
            }
        }
    }
}
