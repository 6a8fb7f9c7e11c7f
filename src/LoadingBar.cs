/*
 * Shows a loading bar while the UI message bus reports loading, and deactivates its own game
 * object when loading finishes. Subscriptions last from Awake to OnDestroy rather than enable and
 * disable, so Hide does not cut the bar off from later StartLoading events.
 */
using Core.Messaging.UI;
using TMPro;
using UnityEngine.UI;
using UnityEngine;

namespace UI
{
    public class LoadingBar : MonoBehaviour
    {
        [SerializeField] private TMP_Text loadingText;
        [SerializeField] private Image fillImage;

        private void Awake()
        {
            UIMessageBus.StartLoading += Show;
            UIMessageBus.UpdateLoadingProgress += UpdateProgress;
            UIMessageBus.FinishedLoading += Hide;
        }

        private void OnDestroy()
        {
            UIMessageBus.StartLoading -= Show;
            UIMessageBus.UpdateLoadingProgress -= UpdateProgress;
            UIMessageBus.FinishedLoading -= Hide;
        }

        private void Show()
        {
            gameObject.SetActive(true);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }

        private void UpdateProgress(float progress)
        {
            fillImage.fillAmount = progress;
            // Progress is a fraction: 0.456 fills 45.6% of the image and the label reads "46 %".
            loadingText.text = $"{Mathf.RoundToInt(progress*100)} %";
        }
    }
}
