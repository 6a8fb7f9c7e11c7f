/*
 * Sets fullscreen on or off, and SceneLoader applies the stored preference.
 */
using UnityEngine;

namespace Core.Settings
{
    public static class ResolutionSetter
    {
        public static void SetFullscreen(bool fullscreen) => Screen.fullScreen = fullscreen;
    }
}
