using System;
using GameState;
using UnityEngine;

namespace Core.Messaging
{
    /// <summary>
    /// Game-wide events: the round's end, pausing, the tutorial, the remaining time and sound.
    /// </summary>
    public static class MessageBus
    {
        public static event Action<bool> GameOver;
        public static event Action OnResultScreen;
        public static event Action ShowReviveButton;
        public static event Action OnRevive;
        public static event Action<bool> OnGamePaused;
        public static event Action OnTutorial;
        public static event Action OnTutorialContinue;
        public static event Action<float> OnRemainingGameTimeTick;
        public static event Action<AudioClip> PlayAudio;
        public static event Action<float> SetSfxVolume;
        public static event Action<float> SetBgmVolume;

        public static bool IsPaused { get; private set; }

        public static void InvokeGameOver(bool won) => GameOver?.Invoke(won);
        public static void InvokeOnResultScreen() => OnResultScreen?.Invoke();
        public static void InvokeShowReviveButton() => ShowReviveButton?.Invoke();
        public static void InvokeOnRevive() => OnRevive?.Invoke();
        public static void InvokeOnGamePaused(bool isPaused) => OnGamePaused?.Invoke(isPaused);
        public static void InvokeOnTutorial() => OnTutorial?.Invoke();
        public static void InvokeOnTutorialContinue() => OnTutorialContinue?.Invoke();
        public static void InvokeOnRemainingGameTimeTick(float remaining) => OnRemainingGameTimeTick?.Invoke(remaining);
        public static void InvokePlayAudio(AudioClip clip) => PlayAudio?.Invoke(clip);

        /// <summary>
        /// Pauses a running game or resumes a paused one, stopping or starting time with it.
        /// </summary>
        public static void InvokeToggleGamePause()
        {
            IsPaused = !IsPaused;
            if (IsPaused)
                TimescaleController.StopTime();
            else
                TimescaleController.StartTime();
            OnGamePaused?.Invoke(IsPaused);
        }

        /// <summary>
        /// The volume is stored in the preferences, where the options read it back.
        /// </summary>
        public static void InvokeSetSfxVolume(float volume)
        {
            Loading.PlayerPreferences.sfxVolume = volume;
            SetSfxVolume?.Invoke(volume);
        }

        public static void InvokeSetBgmVolume(float volume)
        {
            Loading.PlayerPreferences.bgmVolume = volume;
            SetBgmVolume?.Invoke(volume);
        }
    }
}
