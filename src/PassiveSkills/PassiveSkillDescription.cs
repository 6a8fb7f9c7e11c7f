/*
 * Shows the selected passive skill's name, description, sprite and upgrade price, and lets the
 * player buy its next level. It follows selection through the static
 * PassiveSkill.OnSelectPassiveSkill event, and it redraws the same skill when the UI bus raises a
 * refresh or a refund. Upgrade pays the cost, raises the level through the holder and adds the
 * cost to the running total that a refund pays back. It then broadcasts a refresh and re-selects
 * the skill, so every listening display redraws with the new level.
 */
using Pawn.Stats;
using UI.Buttons;
using UI.Primitives;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

namespace UI.PassiveSkills
{
    public class PassiveSkillDescription : MonoBehaviour
    {
        [SerializeField]
        private PassiveSkillHolder passiveSkillHolder;
        [SerializeField]
        private Image image;
        [SerializeField]
        private LocalizeStringEvent skillName;
        [SerializeField]
        private LocalizeStringEvent description;
        [SerializeField]
        private BuyButton upgradeButton;

        private PassiveSkill currentSkill;

        private void Awake()
        {
            PassiveSkill.OnSelectPassiveSkill += SetSkill;
            Core.Messaging.UI.UIMessageBus.RefreshPassiveSkillDisplays += RefreshCurrentSkill;
            Core.Messaging.UI.UIMessageBus.RefundPassiveSkillsButton += RefreshCurrentSkill;
            upgradeButton.InitButton(Upgrade);
            // The upgrade button stays hidden until the first non-null skill arrives in SetSkill.
            this.upgradeButton.gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            PassiveSkill.OnSelectPassiveSkill -= SetSkill;
            Core.Messaging.UI.UIMessageBus.RefreshPassiveSkillDisplays -= RefreshCurrentSkill;
            Core.Messaging.UI.UIMessageBus.RefundPassiveSkillsButton -= RefreshCurrentSkill;
        }

        private void SetSkill(PassiveSkill skill)
        {
            // A refresh or refund before any selection passes a null currentSkill, and this return
            // leaves the panel as it is.
            if (skill == null)
            {
                return;
            }
            this.upgradeButton.gameObject.SetActive(true);

            // Turns every direct child on, so the whole panel appears once a skill is chosen.
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(true);
            }

            currentSkill = skill;
            skillName.StringReference = skill.inGameName;
            description.StringReference = skill.description;
            image.sprite = skill.sprite;

            // For example, maxLevel 5 with currentLevel 5 gives true, and DisplayPrice receives
            // that flag together with the price.
            bool maxLevel = skill.maxLevel <= skill.currentLevel;
            upgradeButton.DisplayPrice(skill.CostForNextLevel, maxLevel);
        }

        private void RefreshCurrentSkill()
        {
            SetSkill(currentSkill);
        }

        public void Upgrade()
        {
            int cost = currentSkill.CostForNextLevel;
            // The level and the spent total change only when payment succeeds, but the refresh and
            // re-select below run either way.
            if (GameState.CurrencyHelper.PayCurrency(cost))
            {
                passiveSkillHolder.IncreasePassiveSkillLevel(currentSkill);
                Core.Loading.PlayerPreferences.totalSpentOnPassiveSkills += cost;
            }

            Core.Messaging.UI.UIMessageBus.InvokeRefreshPassiveSkillDisplays();
            PassiveSkill.InvokeSelectPassiveSkill(currentSkill);
        }
    }
}
