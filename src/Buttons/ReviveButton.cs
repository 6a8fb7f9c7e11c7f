/*
 * On click, counts a revive, raises the revive event and restarts time. Each time the button is
 * enabled, it shows how many revives remain.
 */
namespace UI.Buttons
{
    using Pawn.Player;
    using Pawn.Stats;
    using UI.Primitives;
    using UnityEngine;
    using UnityEngine.Localization.Components;
    using Core.Messaging;
    using Localization;

    public class ReviveButton : ButtonSubscriber
    {
        [SerializeField] private LocalizeStringEvent text;
        int timesRebooted = 0;

        /// <summary>
        /// The reboots stat is a float, and the cast drops any fractional part.
        /// </summary>
        int MaxReboots => (int)Player.player.StatContainer.GetStatValue(StatName.reboots);

        private void OnEnable()
        {
            // The counter persists across enables. With a reboots stat of 2, the label shows 2,
            // and after one revive it shows 1 the next time the button appears.
            text.StringReference = LocalizationHelper.GetLocalizedStringWithSetVariable(
                text.StringReference,
                "revivesLeft",
                MaxReboots - timesRebooted);
        }

        protected override void Payload()
        {
            timesRebooted++;
            MessageBus.InvokeOnRevive();
            GameState.TimescaleController.StartTime();
        }
    }
}
