using Core.Messaging;
using Missions;
using UnityEngine;

namespace GameState
{
    /// <summary>
    /// Counts the round's time down in scaled time and reports it every frame; when it runs out the round
    /// is won. A round that ends otherwise stops the count.
    /// </summary>
    public class GameTimer : MonoBehaviour
    {
        [SerializeField] private GamemodeConfig gamemodeConfig;

        private float remaining;
        private bool over;

        private void Awake()
        {
            remaining = gamemodeConfig.GetWinTime();
            MessageBus.GameOver += OnGameOver;
        }

        private void OnDestroy()
        {
            MessageBus.GameOver -= OnGameOver;
        }

        private void Update()
        {
            if (over)
            {
                return;
            }

            remaining -= Time.deltaTime;
            MessageBus.InvokeOnRemainingGameTimeTick(remaining);
            if (remaining <= 0)
            {
                MessageBus.InvokeGameOver(true);
                MessageBus.InvokeOnResultScreen();
            }
        }

        private void OnGameOver(bool won) => over = true;
    }
}
