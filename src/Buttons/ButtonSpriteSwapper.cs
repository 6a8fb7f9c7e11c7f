/*
 * Swaps the button image's sprite between a start sprite and a swapped sprite each time the base
 * class flips its state.
 */
using UnityEngine;

namespace UI.Buttons
{
    public class ButtonSpriteSwapper : ButtonAttributeSwapper
    {
        [SerializeField] private Sprite startSprite;
        [SerializeField] private Sprite swappedSprite;
        
        protected override void SetAttribute(bool isStartValue) =>
                button.image.sprite = isStartValue ? startSprite : swappedSprite;
    }
}
