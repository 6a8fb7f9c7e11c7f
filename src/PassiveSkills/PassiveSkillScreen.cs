/*
 * Builds the passive skill grid, one pooled tile per unlocked skill in the holder's order, and
 * handles the refund of all skills. On enable it reloads skill status from the holder and rebuilds
 * the grid, and Start selects the first tile. The grid is rebuilt again on every refresh message
 * from the UI bus. RefundAll returns the total spent, zeroes it, sets every skill, locked or not,
 * to level 0 and rebuilds.
 */
using System.Linq;
using Core.Messaging.UI;
using Pawn.Stats;
using TeppichsTools.Creation.Pools;
using UnityEngine;

namespace UI.PassiveSkills
{
    public class PassiveSkillScreen : MonoBehaviour
    {
        [SerializeField]
        private PassiveSkillHolder skillHolder;
        [SerializeField]
        private PassiveSkillDisplay displayPrefab;
        [SerializeField]
        private Transform poolParent;

        private GridSelection grid;
        private PrefabObjectPool<PassiveSkillDisplay> displayPool;

        private void Awake()
        {
            displayPool = new PrefabObjectPool<PassiveSkillDisplay>(displayPrefab, poolParent);
            // The pool parent is expected to carry a GridSelection, because Refresh calls it after
            // every rebuild.
            grid = poolParent.GetComponent<GridSelection>();
            UIMessageBus.RefundPassiveSkillsButton += RefundAll;
            UIMessageBus.RefreshPassiveSkillDisplays += Refresh;
        }

        private void OnEnable()
        {
            // Status is loaded before Refresh, so the tiles show the stored levels.
            skillHolder.LoadPassiveSkillStatus();
            Refresh();
        }

        private void Start()
        {
            // FirstOrDefault gives null when no skill is unlocked; then nothing is selected.
            displayPool.InUse.FirstOrDefault()?.Select();
        }

        private void OnDestroy()
        {
            UIMessageBus.RefundPassiveSkillsButton -= RefundAll;
            UIMessageBus.RefreshPassiveSkillDisplays -= Refresh;
        }

        private void Refresh()
        {
            // Releases every tile and then takes one per unlocked skill, so tiles follow the
            // holder's list order.
            displayPool.ReleaseAll();

            foreach (var skill in skillHolder.passiveSkills.Where(x=>x.isUnlocked))
            {
                displayPool.Next().SetSkill(skill);
            }

            // The grid is refreshed only after the new tiles are in place.
            grid.Refresh();
        }

        private void RefundAll()
        {
            // The amount paid back is the running total kept by Upgrade, not one recomputed from
            // levels; zeroing it stops a second refund from paying twice.
            GameState.CurrencyHelper.AddCurrency(Core.Loading.PlayerPreferences.totalSpentOnPassiveSkills);
            Core.Loading.PlayerPreferences.totalSpentOnPassiveSkills = 0;

            foreach (PassiveSkill skill in skillHolder.passiveSkills)
            {
                skillHolder.SetPassiveSkillLevel(skill, 0);
            }

            Refresh();
        }
    }
}
