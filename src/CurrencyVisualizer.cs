/*
 * Shows a currency total in a text field and pulses an animation each time currency is gained. On
 * enable it seeds a local count, either from zero or from CurrencyHelper's stored amount. It then
 * adds each gain reported by GameplayMessageBus and re-reads the stored total when passive skills
 * are refunded.
 */
using Core.Messaging.UI;
using GameState;
using TMPro;
using UnityEngine;

namespace UI
{
    public class CurrencyVisualizer : MonoBehaviour
    {
        [SerializeField, HideInInspector] private TMP_Text text;
        [SerializeField] private Animation anim;

        /// <summary>
        /// When set, the display counts only what is gained after the component is enabled, until a
        /// refund replaces it with the stored total.
        /// </summary>
        [SerializeField] private bool startAtZero;

        /// <summary>
        /// Kept locally rather than read on every change; only OnEnable and a refund read the
        /// stored amount.
        /// </summary>
        private int currency;

        private void OnValidate()
        {
            if (text == null)
            {
                text = GetComponent<TMP_Text>();
            }
        }
        
        private void OnEnable()
        {
            currency = startAtZero ? 0 : CurrencyHelper.GetCurrencyAmount();
            RefreshText();
            Core.Messaging.GameplayMessageBus.OnGetCurrency += OnGetCurrency;
            UIMessageBus.RefundPassiveSkillsButton += OnCurrencyRefund;
        }

        private void OnDisable()
        {
            Core.Messaging.GameplayMessageBus.OnGetCurrency -= OnGetCurrency;
            UIMessageBus.RefundPassiveSkillsButton -= OnCurrencyRefund;
        }

        private void OnGetCurrency(int amount)
        {
            currency += amount;
            RefreshText();
            // Stopping before playing restarts the clip from its beginning when gains come in
            // quick succession.
            anim.Stop();
            anim.Play();
        }

        private void OnCurrencyRefund()
        {
            // A refund replaces the running count with the stored amount instead of adding
            // anything, which also drops a zero start.
            currency = CurrencyHelper.GetCurrencyAmount();
            RefreshText();
        }

        private void RefreshText()
        {
            text.text = currency.ToString();
            
        }
    }
}
