/*
 * On game over, fades an overlay from transparent to the win or lose color over a fixed delay. It
 * uses unscaled time, so the fade also runs while time is paused or slowed. Disabling the object
 * stops a running fade.
 */
using System.Collections;
using TeppichsTools.Time;
using UI.Primitives;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace UI
{
    public class FadeOutOnGameOver : MonoBehaviour
    {
        [SerializeField] 
        private Image overlay;

        [SerializeField]
        private Color winColor = Color.white;
        [SerializeField]
        private Color loseColor = Color.red;

        [SerializeField]
        private float delay = 5f;

        private void OnValidate()
        {
            // Runs in the editor and takes the Image on this same object as the overlay.
            overlay = GetComponent<Image>();
        }

        private void Awake()
        {
            Core.Messaging.MessageBus.GameOver += FadeInImage;
        }

        private void OnDisable()
        {
            StopAllCoroutines();
        }

        private void OnDestroy()
        {
            Core.Messaging.MessageBus.GameOver -= FadeInImage;
        }

        void FadeInImage(bool isWon)
        {
            Color color = isWon ? winColor : loseColor;
            overlay.color = new Color(color.r, color.g, color.b, 0);
            StartCoroutine(co());
            IEnumerator co()
            {
                Ticker delayTicker = new Ticker(delay);
                while (!delayTicker.Tick(UnityEngine.Time.unscaledDeltaTime))
                {
                    // Alpha is 1 minus the fraction of the delay still remaining: with delay 5 and
                    // Remaining 2 it is 0.6.
                    overlay.color = new Color(color.r, color.g, color.b, 1 - delayTicker.Remaining / delay);
                    yield return null;
                }
            }
        }
    }
}
