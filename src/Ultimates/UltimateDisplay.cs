/*
 * One entry in the ultimate selection list, showing either an ultimate or the "no ultimate"
 * option. SetUltimate fills in the icon, name, description and lock state. Pressing the entry
 * calls Select, which broadcasts the choice on UltimateMessageBus. Each display listens for that
 * broadcast in Deselect, so selecting one entry clears the highlight on all the others.
 */
using System;
using Localization;
using Pawn.Ultimates;
using UI.Primitives;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

namespace UI.Ultimates
{
    public class UltimateDisplay : ButtonSubscriber
    {
        [SerializeField] private Image image;
        [SerializeField] private LocalizeStringEvent ultimateName;
        [SerializeField] private LocalizeStringEvent description;
        
        [SerializeField] private GameObject highlightIndicator;
        [SerializeField] private GameObject lockedIndicator;

        [SerializeField] private LocalizedString noUltimateName;
        [SerializeField] private LocalizedString noUltimateDescription;

        /// <summary>
        /// Null stands for the "no ultimate" option.
        /// </summary>
        [NonSerialized] public Ultimate ultimate;

        protected override void Awake()
        {
            base.Awake();
            UltimateMessageBus.OnSelectUltimate += Deselect;
        }

        private void OnDestroy()
        {
            UltimateMessageBus.OnSelectUltimate -= Deselect;
        }

        protected override void Payload() => Select();

        /// <summary>
        /// For null, only the texts and the locked indicator change, so the image keeps the sprite
        /// it had before.
        /// </summary>
        public void SetUltimate(Ultimate newUltimate)
        {
            ultimate = newUltimate;
            if (ultimate != null)
            {
                image.sprite = ultimate.sprite;
                
                ultimateName.StringReference = ultimate.inGameName;
                description.StringReference = ultimate.description;

                lockedIndicator.SetActive(!ultimate.isUnlocked);
            }
            else
            {
                ultimateName.StringReference = noUltimateName;
                description.StringReference = noUltimateDescription;
                lockedIndicator.SetActive(false);
            }

            var colors = button.colors;
            // Locked ultimates get a gray normal button color. Unlocked ultimates and the null
            // option get white.
            colors.normalColor = ultimate != null && !ultimate.isUnlocked ? Color.gray : Color.white;
            button.colors = colors;
        }

        /// <summary>
        /// The broadcast also reaches this display's own Deselect, so the highlight is turned on
        /// after the broadcast instead of before it.
        /// </summary>
        public void Select()
        {
            UltimateMessageBus.InvokeOnSelectUltimate(ultimate);
            highlightIndicator.SetActive(true);
        }

        private void Deselect(Ultimate newUltimate)
        {
            highlightIndicator.SetActive(false);
        }
    }
}
