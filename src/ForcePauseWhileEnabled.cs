/*
 * Keeps the game paused while this object is enabled: whenever an unpause is announced, the
 * handler at once toggles the pause back on.
 */
using Core.Messaging;
using UnityEngine;

namespace UI
{
    public class ForcePauseWhileEnabled : MonoBehaviour
    {
        private void OnEnable()
        {
            MessageBus.OnGamePaused += ForcePause;
        }

        private void OnDisable()
        {
            MessageBus.OnGamePaused -= ForcePause;
        }

        private void ForcePause(bool isPaused)
        {
            if(!isPaused)
                MessageBus.InvokeToggleGamePause();
        }
    }
}
