/*
 * Static relay for the three mode toggles. Each Invoke method first writes its flag into
 * PlayerPreferences and only then raises its event, so a handler that reads HordeMode, NightMode
 * or EliteMode already sees the new value.
 */
using System;
using Core.Loading;

namespace Missions
{
    /// <summary>
    /// The game modes; each flag lives in the preferences, so the bus and the preferences agree.
    /// </summary>
    public static class GamemodeMessageBus
    {
        public static event Action<bool> OnSetHordeMode;
        public static event Action<bool> OnSetNightMode;
        public static event Action<bool> OnSetEliteMode;

        /// <summary>
        /// These read the preferences directly and keep no copy, so a direct write to
        /// PlayerPreferences shows here without any event.
        /// </summary>
        public static bool HordeMode => PlayerPreferences.hordeMode;
        public static bool NightMode => PlayerPreferences.nightMode;
        public static bool EliteMode => PlayerPreferences.eliteMode;

        public static void InvokeOnSetHordeMode(bool isOn)
        {
            PlayerPreferences.hordeMode = isOn;
            OnSetHordeMode?.Invoke(isOn);
        }

        public static void InvokeOnSetNightMode(bool isOn)
        {
            PlayerPreferences.nightMode = isOn;
            OnSetNightMode?.Invoke(isOn);
        }

        public static void InvokeOnSetEliteMode(bool isOn)
        {
            PlayerPreferences.eliteMode = isOn;
            OnSetEliteMode?.Invoke(isOn);
        }
    }
}
