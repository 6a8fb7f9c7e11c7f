/*
 * Shows the player's level through a localized string whose "lvl" variable is set from a local
 * counter. The counter follows LevelUp events from GameplayMessageBus while the component is
 * enabled.
 */
using Localization;
using UnityEngine;
using UnityEngine.Localization.Components;

namespace UI
{
    public class LevelVisualizer : MonoBehaviour
    {
        [SerializeField] private LocalizeStringEvent text;

        /// <summary>
        /// Starts at 1 and is kept across disable and enable; level-ups raised while disabled are
        /// missed.
        /// </summary>
        private int level = 1;

        private void OnEnable()
        {
            RefreshText();
            Core.Messaging.GameplayMessageBus.LevelUp += OnLevelUp;
        }

        private void OnDisable()
        {
            Core.Messaging.GameplayMessageBus.LevelUp -= OnLevelUp;
        }

        private void OnLevelUp(int newLevel)
        {
            // -1 means step up by one, so level 3 becomes 4; any other value is taken as the new
            // level, so 7 sets it to 7.
            if (newLevel == -1)
            {
                level++;
            }
            else
            {
                level = newLevel;
            }
            
            RefreshText();
        }

        private void RefreshText()
        {
            // Replaces the reference with one that has "lvl" set, so the shown text picks up the
            // new number.
            text.StringReference = LocalizationHelper.GetLocalizedStringWithSetVariable(text.StringReference, "lvl", level);
        }
    }
}
