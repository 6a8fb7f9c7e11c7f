/*
 * Switches in-game canvases in response to message bus events: pause, revive, tutorial and result
 * screen. The draft button and level ups each add one to a draft counter, and each picked entry
 * subtracts one. The draft canvas is shown while the counter is above zero, and reaching zero
 * announces that the draft closed. Subscriptions exist only while enabled, so events raised while
 * disabled are not counted.
 */
using Core.Messaging;
using Core.Messaging.UI;
using UnityEngine;
using UnityEngine.Serialization;
using MessageBus = Core.Messaging.MessageBus;

namespace UI
{
    public class GameCanvasController : MonoBehaviour
    {
        [SerializeField] private GameObject gameCanvas;
        [SerializeField] private GameObject resultScreen;
        [SerializeField] private GameObject draftCanvas;
        [SerializeField] private GameObject pauseMenu;
        [SerializeField] private GameObject reviveMenu;
        [SerializeField] private GameObject tutorialPanel;

        private int DraftQueue
        {
            get => draftQueue;
            set
            {
                draftQueue = value;
                // Deactivating before reactivating makes OnEnable handlers under the draft canvas
                // run again on every change while drafts remain.
                draftCanvas.SetActive(false);
                draftCanvas.SetActive(DraftQueue > 0);
                // Example: two level ups give 2; the first pick gives 1 and re-enables the canvas;
                // the second gives 0, hides it and announces the close.
                if(DraftQueue == 0)
                Core.Messaging.GameplayMessageBus.InvokeCloseDraft();
                
            }
        }

        private void OnEnable()
        {
            MessageBus.OnResultScreen += ActivateGameEndScreen;
            MessageBus.ShowReviveButton += ActivateReviveButton;
            UIMessageBus.DraftButton += QueueDraft;
            Core.Messaging.GameplayMessageBus.LevelUp += QueueDraft;
            Core.Messaging.GameplayMessageBus.DraftEntryPicked += UnqueueDraft;
            MessageBus.OnGamePaused += ActivatePauseScreen;
            MessageBus.OnTutorial += ActivateTutorialScreen;

        }

        private void OnDisable()
        {
            MessageBus.OnResultScreen -= ActivateGameEndScreen;
            MessageBus.ShowReviveButton -= ActivateReviveButton;
            UIMessageBus.DraftButton -= QueueDraft;
            Core.Messaging.GameplayMessageBus.LevelUp -= QueueDraft;
            Core.Messaging.GameplayMessageBus.DraftEntryPicked -= UnqueueDraft;
            MessageBus.OnGamePaused -= ActivatePauseScreen;
            MessageBus.OnTutorial -= ActivateTutorialScreen;

        }

        void ActivateReviveButton()
        {
            reviveMenu.SetActive(true);
        }

        void ActivateTutorialScreen()
        {
            tutorialPanel.SetActive(true);
        }

        void ActivatePauseScreen(bool isPaused)
        {
            pauseMenu.SetActive(isPaused);
        }

        private void QueueDraft()
        {
            DraftQueue += 1;
        }

        /// <summary>
        /// Matches the level-up event's signature; the value is ignored, so each level up queues
        /// exactly one draft.
        /// </summary>
        private void QueueDraft(int _)
        {
            DraftQueue += 1;
        }
        private void UnqueueDraft()
        {
            DraftQueue -= 1;
        }

        private void ActivateGameEndScreen()
        {
            // Deactivating this object runs OnDisable, which drops every subscription above.
            gameObject.SetActive(false);
            resultScreen.gameObject.SetActive(true);
        }

        /// <summary>
        /// Backing field for DraftQueue; write through the property so the canvas and close event
        /// stay in step.
        /// </summary>
        private int draftQueue;
    }
}
