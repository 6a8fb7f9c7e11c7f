/*
 * Sets the toggle from the stored fullscreen preference on enable; a change stores the new value
 * and then applies it through ResolutionSetter.
 */
using Core.Loading;
using Core.Settings;
using UI.Primitives;
using UnityEngine;

namespace UI.Primitives
{
    internal class ToggleFullscreen : ToggleSubscriber
    {
        private void OnEnable()
        {
            toggle.isOn = PlayerPreferences.fullscreen;
        }

        protected override void Payload(bool isOn)
        {
            PlayerPreferences.fullscreen = isOn;
            ResolutionSetter.SetFullscreen(isOn);
        }
    }
}
