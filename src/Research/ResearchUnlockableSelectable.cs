/*
 * A selectable whose unlock condition, used by UnlockableSelectable, is that research is unlocked
 * in player preferences.
 */
using Research;
using TMPro;

using UI;
using UI.Buttons;

using UnityEngine;
using UnityEngine.UI;

namespace UI.Research
{
    public class ResearchUnlockableSelectable : UnlockableSelectable
    {
        protected override bool UnlockCondition { get { return Core.Loading.PlayerPreferences.isResearchUnlocked; } }
    }
}
