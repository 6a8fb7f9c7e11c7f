/*
 * Hover display that writes tooltipString into the LocalizeStringEvent under the shown object each
 * time, just before the delayed show starts; tooltipString is protected so derived classes can
 * assign it.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;

namespace UI
{
    public class Tooltip : ShowOtherOnHover
    {
        [SerializeField] private LocalizeStringEvent tooltipText;
        protected LocalizedString tooltipString;

        private void OnValidate()
        {
            if (other != null)
            {
                // The text component is found again whenever inspector values change, provided the
                // shown object is set.
                tooltipText = other.GetComponentInChildren<LocalizeStringEvent>();
            }
        }

        protected override void Show()
        {
            tooltipText.StringReference = tooltipString;
            base.Show();
        }
    }
}
