/*
 * Keeps the pause button's sprite in step with the game's pause state while enabled, passing the
 * opposite of the paused flag to the inherited SetAttribute.
 */
namespace UI.Buttons
{
    public class PauseButtonSpriteSwapper : ButtonSpriteSwapper
    {
        private void OnEnable() => Core.Messaging.MessageBus.OnGamePaused += OnGamePaused;

        private void OnDisable() => Core.Messaging.MessageBus.OnGamePaused -= OnGamePaused;

        private void OnGamePaused(bool isPaused) => SetAttribute(!isPaused);
    }
}
