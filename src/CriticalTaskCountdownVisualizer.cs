/*
 * Shows the time left on a critical task as minutes and seconds. It updates on each countdown tick
 * from CriticalTaskMessageBus while the component is enabled, and hides the parent object once no
 * time remains.
 */
using System;
using Missions.CriticalTasks;
using TMPro;
using UnityEngine;

namespace UI
{
    public class CriticalTaskCountdownVisualizer : MonoBehaviour
    {
        /// <summary>
        /// Serialized but hidden from the Inspector; OnValidate fills it from a TMP_Text on the
        /// same GameObject when it is empty.
        /// </summary>
        [SerializeField, HideInInspector] private TMP_Text text;

        private void OnValidate()
        {
            if (text == null)
            {
                text = GetComponent<TMP_Text>();
            }
        }

        private void OnEnable()
        {
            CriticalTaskMessageBus.CriticalTaskCountdownTick += SetText;
        }

        private void OnDisable()
        {
            CriticalTaskMessageBus.CriticalTaskCountdownTick -= SetText;
        }

        private void Show(bool visible)
        {
            transform.parent.gameObject.SetActive(visible);
        }

        private void SetText(float remaining)
        {
            if (remaining > 0)
            {
                // Only the minutes part of the span is shown, so 125.4 seconds reads 02:05 and any
                // whole hours are dropped.
                text.text = TimeSpan.FromSeconds(remaining).ToString(@"mm\:ss");
            }
            else
            {
                // Deactivating the parent also disables this component, so its OnDisable stops
                // further ticks from reaching it.
                Show(false);
            }
        }
    }
}
