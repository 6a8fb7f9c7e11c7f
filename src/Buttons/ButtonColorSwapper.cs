/*
 * Swaps the button between two serialized colors, green and red by default, each time the base
 * class flips its state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Buttons
{
    public class ButtonColorSwapper : ButtonAttributeSwapper
    {
        [SerializeField] private Color startColor = Color.green;
        [SerializeField] private Color swappedColor = Color.red;

        protected override void SetAttribute(bool isStartValue) =>
            SetButtonColor(isStartValue ? startColor : swappedColor);
        
        private void SetButtonColor(Color color)
        {
            // ColorBlock is a struct, so it is copied, edited and assigned back; setting every
            // state color keeps one color whatever the button's interaction state.
            var colors = button.colors;
            colors.normalColor = color;
            colors.highlightedColor = color;
            colors.pressedColor = color;
            colors.selectedColor = color;
            colors.disabledColor = color;

            button.colors = colors;
        }
    }
}
