using System.Collections;
using Core.Loading;
using Core.Messaging;
using Core.Messaging.UI;
using Core.Settings;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Core.LoadingScreen
{
    /// <summary>
    /// Lives in the first scene and is kept across scenes. Loads the preferences and applies the stored
    /// language and fullscreen (again on a reset), opens the menu, and changes scenes on the play, menu and
    /// reset buttons, reporting the progress on the UI bus. The preferences are saved before each load and on
    /// quitting.
    /// </summary>
    public class SceneLoader : MonoBehaviour
    {
        [SerializeField] private string menuScene = "Menu";
        [SerializeField] private string gameScene = "Game";

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            PlayerPreferences.Load();
            ApplySettings();
            UIMessageBus.PlayButton += OnPlay;
            UIMessageBus.MenuButton += OnMenu;
            UIMessageBus.ResetButton += OnReset;
        }

        private static void ApplySettings()
        {
            LocaleSetter.SetLocale(PlayerPreferences.language);
            ResolutionSetter.SetFullscreen(PlayerPreferences.fullscreen);
        }

        private void Start() => OnMenu();

        private void OnDestroy()
        {
            UIMessageBus.PlayButton -= OnPlay;
            UIMessageBus.MenuButton -= OnMenu;
            UIMessageBus.ResetButton -= OnReset;
        }

        private void OnApplicationQuit() => PlayerPreferences.Save();

        private void OnPlay(int level) => StartCoroutine(Load(gameScene));

        private void OnMenu() => StartCoroutine(Load(menuScene));

        private void OnReset()
        {
            ApplySettings();
            OnMenu();
        }

        private IEnumerator Load(string scene)
        {
            PlayerPreferences.Save();
            // A scene left while paused or stopped (the pause or revive menu) must not start the next one so.
            if (MessageBus.IsPaused)
            {
                MessageBus.InvokeToggleGamePause();
            }

            GameState.TimescaleController.StartTime();

            UIMessageBus.InvokeStartLoading();
            AsyncOperation operation = SceneManager.LoadSceneAsync(scene);
            while (!operation.isDone)
            {
                UIMessageBus.InvokeUpdateLoadingProgress(operation.progress);
                yield return null;
            }

            UIMessageBus.InvokeUpdateLoadingProgress(1);
            UIMessageBus.InvokeFinishedLoading();
        }
    }
}
