/*
 * Shows the selected ultimate's sprite on an Image, and hides the Image when "no ultimate" is
 * selected.
 */
using Pawn.Ultimates;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Ultimates
{
    public class UltimatePreviewIcon : MonoBehaviour
    {
        [SerializeField] private Image preview;

        private void OnValidate()
        {
            // Always replaces the field with the Image on this GameObject.
            preview = GetComponent<Image>();
        }

        private void OnEnable()
        {
            // Subscribed only while enabled, so a selection made while the icon is disabled does
            // not reach it.
            UltimateMessageBus.OnSelectUltimate += OnSelectUltimate;
        }

        private void OnDisable()
        {
            UltimateMessageBus.OnSelectUltimate -= OnSelectUltimate;
        }

        private void OnSelectUltimate(Ultimate ultimate)
        {
            bool hasUltimate = ultimate != null;
            // Only the Image component is disabled for a null selection, and its last sprite is
            // kept.
            preview.enabled = hasUltimate;
            
            if (hasUltimate)
            {
                preview.sprite = ultimate.sprite;
            }
        }
    }
}
