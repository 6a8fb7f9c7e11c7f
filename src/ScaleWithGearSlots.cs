/*
 * Widens a RectTransform once, on Awake, by a fixed amount per ability-slot skill level stored in
 * PlayerPreferences.
 */
using Core.Loading;
using UnityEngine;

namespace UI
{
    public class ScaleWithGearSlots : MonoBehaviour
    {
        [SerializeField] private int minSlots = 4;
        [SerializeField] private int maxSlots = 6;
        
        [SerializeField] private float minWidth = 300;
        [SerializeField] private float maxWidth = 425;
        
        [SerializeField] private RectTransform rectTransform;

        /// <summary>
        /// Extra width for each skill level. With the defaults, (425 - 300) / (6 - 4) = 62.5.
        /// minSlots and maxSlots must differ.
        /// </summary>
        private float WidthUnitsPerSlot => (maxWidth - minWidth) / (maxSlots - minSlots);

        private void Awake()
        {
            ScaleAccordingToSlotLevel();
        }

        private void ScaleAccordingToSlotLevel()
        {
            int slotLevel = PlayerPreferences.skillLevelAbilitySlots;
            // The skill level itself is the multiplier, so level 0 gives 300 and level 2 gives
            // 425. Nothing clamps the result, so level 3 would give 487.5. The height is kept as
            // it is.
            Vector2 newSize = new Vector2(minWidth + WidthUnitsPerSlot * slotLevel, rectTransform.sizeDelta.y);
            rectTransform.sizeDelta = newSize;
        }
    }
}
