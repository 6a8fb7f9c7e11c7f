/*
 * Static events the menus raise through the matching Invoke methods, and an Invoke with no
 * subscriber does nothing. SceneLoader subscribes to the play, menu and reset buttons and raises
 * the three loading events.
 */
using System;

namespace Core.Messaging.UI
{
    /// <summary>
    /// Events the menus send: scene changes, the debug draft, passive skills and loading progress.
    /// </summary>
    public static class UIMessageBus
    {
        /// <summary>
        /// Carries a level, but SceneLoader's handler ignores it and always loads the game scene.
        /// </summary>
        public static event Action<int> PlayButton;
        public static event Action MenuButton;
        /// <summary>
        /// SceneLoader applies the stored language and fullscreen again, then loads the menu.
        /// </summary>
        public static event Action ResetButton;
        public static event Action DraftButton;
        public static event Action RefreshPassiveSkillDisplays;
        public static event Action RefundPassiveSkillsButton;
        public static event Action StartLoading;
        /// <summary>
        /// SceneLoader sends the async load's progress each frame, then 1 just before
        /// FinishedLoading.
        /// </summary>
        public static event Action<float> UpdateLoadingProgress;
        public static event Action FinishedLoading;

        public static void InvokePlayButton(int level) => PlayButton?.Invoke(level);
        public static void InvokeMenuButton() => MenuButton?.Invoke();
        public static void InvokeResetButton() => ResetButton?.Invoke();
        public static void InvokeDraftButton() => DraftButton?.Invoke();
        public static void InvokeRefreshPassiveSkillDisplays() => RefreshPassiveSkillDisplays?.Invoke();
        public static void InvokeRefundPassiveSkillsButton() => RefundPassiveSkillsButton?.Invoke();
        public static void InvokeStartLoading() => StartLoading?.Invoke();
        public static void InvokeUpdateLoadingProgress(float progress) => UpdateLoadingProgress?.Invoke(progress);
        public static void InvokeFinishedLoading() => FinishedLoading?.Invoke();
    }
}
