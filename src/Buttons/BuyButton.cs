/*
 * Shows an item price on a buy button: the cost turns red and the button is disabled when the
 * player can't afford it, and when maxed the price and icon are hidden and a max label is shown.
 * Callers attach the purchase action with InitButton.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI.Buttons
{
    public class BuyButton : MonoBehaviour
    {
        [SerializeField] private Image currencyIcon;
        [SerializeField] private TMP_Text costText;
        [SerializeField] private Button button;
        [SerializeField] private GameObject maxText;

        private Color normalTextColor;

        /// <summary>
        /// Editor-time auto-wiring that fills the icon and button from the first matching child
        /// components.
        /// </summary>
        private void OnValidate()
        {
            currencyIcon = GetComponentInChildren<Image>();
            button = GetComponentInChildren<Button>();
        }

        protected virtual void Awake()
        {
            // Caches the designed text color so DisplayPrice can restore it after showing red.
            normalTextColor = costText.color;
            maxText.SetActive(false);
        }

        public void DisplayPrice(int cost, bool max = false)
        {
            currencyIcon.enabled = !max;
            costText.enabled = !max;
            costText.text = cost.ToString();
            maxText.SetActive(max);

            // Cost equal to the balance counts as affordable, e.g. cost 50 with 50 currency stays
            // interactable.
            var positiveBalance = cost <= GameState.CurrencyHelper.GetCurrencyAmount(); // ungly, but whatever
            costText.color = positiveBalance || max ? normalTextColor : Color.red;
            button.interactable = !max && positiveBalance;
        }

        public void InitButton(UnityAction action) => button.onClick.AddListener(action);

        public void Select() => button.Select();
    }
}
