/*
 * Shows the remaining game time as minutes and seconds, taken from MessageBus ticks while enabled,
 * and hides the parent object once it reaches zero.
 */
using System;
using Core.Messaging;
using TMPro;
using UnityEngine;

namespace UI
{
    public class GameTimeVisualizer : MonoBehaviour
    {
        [SerializeField, HideInInspector] private TMP_Text text;

        private void OnEnable()
        {
            MessageBus.OnRemainingGameTimeTick += SetText;
        }
        
        private void OnDisable()
        {
            MessageBus.OnRemainingGameTimeTick -= SetText;
        }

        private void OnValidate()
        {
            if (text == null)
            {
                text = GetComponent<TMP_Text>();
            }
        }

        private void Show(bool visible)
        {
            transform.parent.gameObject.SetActive(visible);
        }

        private void SetText(float remaining)
        {
            if (remaining > 0)
            {
                // Only the minutes part is shown, so 90 seconds reads 01:30 and whole hours are
                // dropped.
                text.text = TimeSpan.FromSeconds(remaining).ToString(@"mm\:ss");
            }
            else
            {
                // Also disables this component through its parent, which ends its subscription to
                // further ticks.
                Show(false);
            }
        }
    }
}
