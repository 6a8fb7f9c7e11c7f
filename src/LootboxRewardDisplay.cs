/*
 * Shows one lootbox reward: callers set its icon sprite, tint its frame image and bind a localized
 * string to its label, and it holds no state beyond these serialized references.
 */
using UnityEngine.Localization.Components;
using UnityEngine.Localization;
using UnityEngine.UI;
using UnityEngine;

namespace UI
{
    public class LootboxRewardDisplay : MonoBehaviour
    {
        [SerializeField] private Image iconImage;
        [SerializeField] private Image frameImage;
        [SerializeField] private LocalizeStringEvent text;

        public void SetIcon(Sprite sprite)
        {
            iconImage.sprite = sprite;
        }

        public void SetColor(Color color)
        {
            frameImage.color = color;
        }

        public void SetText(LocalizedString stringReference)
        {
            text.StringReference = stringReference;
        }
    }
}
