/*
 * Rerolls the ability draft's choices on click. An unlimited button calls RefreshChoices and any
 * other button calls RefreshChoicesLimited. SetRedraftsLeftText writes the remaining count into
 * the localized label's "redraftsLeft" variable.
 */
namespace UI.Buttons
{
    using Localization;
    using UI.Primitives;
    using UnityEngine;
    using UnityEngine.Localization.Components;

    public class RerollButton : ButtonSubscriber
    {
        [SerializeField] private AbilityDraft abilityDraft;
        [SerializeField] private LocalizeStringEvent text;
        [SerializeField] private bool unlimited = false;

        public void SetRedraftsLeftText(int redraftsLeft)
        {
            text.StringReference = LocalizationHelper.GetLocalizedStringWithSetVariable(
                text.StringReference, "redraftsLeft", redraftsLeft);
        }

        protected override void Payload()
        {
            if (unlimited)
            {
                abilityDraft.RefreshChoices();
                return;
            }

            abilityDraft.RefreshChoicesLimited();
        }
    }
}
