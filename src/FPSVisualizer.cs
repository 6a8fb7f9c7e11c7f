/*
 * Shows a frames-per-second reading that is refreshed at a fixed interval of real time.
 */
using TMPro;
using UnityEngine;

namespace UI
{
    public class FPSVisualizer : MonoBehaviour
    {
        [SerializeField] private TMP_Text text;
        [SerializeField] private float timeBetweenRefreshes = 0.2f;
        private float timeSinceLastRefresh;

        private void OnValidate()
        {
            // Always replaces the field with the TMP_Text on this GameObject, even when one was
            // already assigned.
            text = GetComponent<TMP_Text>();
        }

        private void Update()
        {
            // Unscaled time keeps the readout running while the time scale is zero.
            timeSinceLastRefresh += Time.unscaledDeltaTime;
            if (timeSinceLastRefresh >= timeBetweenRefreshes)
            {
                // Subtracting the interval instead of resetting to zero carries the overshoot
                // forward. With a 0.2 interval and frames of 0.15 and 0.08 seconds, the total
                // reaches 0.23, refreshes, and keeps 0.03.
                timeSinceLastRefresh -= timeBetweenRefreshes;
                RefreshText();
            }
        }

        private void RefreshText()
        {
            // Uses only the latest frame's duration, truncated: a 0.08 second frame shows "12
            // FPS".
            text.text = $"{(int)(1f / Time.unscaledDeltaTime)} FPS";
        }
    }
}
