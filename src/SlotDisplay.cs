/*
 * Displays one ability slot as either empty or used, with an icon and a localized level label set
 * from outside.
 */
using Localization;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

namespace UI {
    public class SlotDisplay : MonoBehaviour
    {
        [SerializeField] protected Image empty;
        [SerializeField] protected Image used;
        [SerializeField] private Image image;
        [SerializeField] private LocalizeStringEvent lvlText;

        [SerializeField] protected SlotDisplaySetup slotDisplaySetup;
        

        /// <summary>
        /// Exactly one of the empty and used images is active. The sprite is assigned only for a
        /// used slot, so an empty slot keeps whatever sprite was set before.
        /// </summary>
        public void UseSlot(bool useSlot, Sprite sprite = null)
        {
            empty.gameObject.SetActive(!useSlot);
            used.gameObject.SetActive(useSlot);

            if (useSlot)
                image.sprite = sprite;
        }

        /// <summary>
        /// Sets the plain string first. A level above 0 then replaces it with a copy whose "lvl"
        /// variable holds that level, while the default of 0 leaves the plain string.
        /// </summary>
        public void SetLevelText(LocalizedString levelString, int level = 0)
        {
            lvlText.StringReference = levelString;
            if (level > 0)
            {
                lvlText.StringReference = LocalizationHelper.GetLocalizedStringWithSetVariable(levelString, "lvl", level);
            }
        }
    }
}
