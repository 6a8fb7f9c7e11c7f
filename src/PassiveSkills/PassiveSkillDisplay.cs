/*
 * Draws one tile of the passive skill grid: the skill's name, its sprite and a row of pooled level
 * pips. Select broadcasts the tile's skill on the shared selection event and lights its highlight.
 * Every tile listens to that event and turns its highlight off unless the selected skill is its
 * own, so only one tile stays lit.
 */
using Pawn.Stats;
using TeppichsTools.Creation.Pools;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

namespace UI.PassiveSkills
{
    public class PassiveSkillDisplay : MonoBehaviour
    {
        [SerializeField]
        private PassiveSkillHolder passiveSkillHolder;
        [SerializeField]
        private LocalizeStringEvent nameText;
        [SerializeField]
        private Image image;
        [SerializeField]
        private LevelDisplay levelDisplayPrefab;
        [SerializeField]
        private Transform levelDisplayPoolParent;
        [SerializeField]
        private GameObject highlightIndicator;

        private PrefabObjectPool<LevelDisplay> levelDisplayPool;
        private PassiveSkill skill;

        private void Awake()
        {
            levelDisplayPool = new PrefabObjectPool<LevelDisplay>(levelDisplayPrefab, levelDisplayPoolParent);

            PassiveSkill.OnSelectPassiveSkill += Deselect;
            // Passing null clears the highlight, so each tile starts unlit.
            Deselect(null);
        }

        private void OnDestroy()
        {
            PassiveSkill.OnSelectPassiveSkill -= Deselect;
        }

        public void SetSkill(PassiveSkill passiveSkill)
        {
            this.skill = passiveSkill;
            // Returns the previous skill's pips first, so a tile reused for a skill with fewer
            // levels keeps no extra pips.
            levelDisplayPool.ReleaseAll();
            nameText.StringReference = skill.inGameName;
            image.sprite = skill.sprite;

            // There is one pip per possible level, and the first currentLevel pips are unlocked;
            // maxLevel 4 with currentLevel 2 unlocks pips 0 and 1 and locks pips 2 and 3.
            for (int i = 0; i < skill.maxLevel; i++)
            {
                levelDisplayPool.Next().SetUnlocked(i < skill.currentLevel);
            }
        }

        public void Select()
        {
            PassiveSkill.InvokeSelectPassiveSkill(skill);
            highlightIndicator.SetActive(true);
        }

        private void Deselect(PassiveSkill skill)
        {
            // A null broadcast clears every tile; a skill broadcast clears all tiles except the
            // ones showing that skill.
            if (skill == null || this.skill != skill)
            {
                highlightIndicator.SetActive(false);
            }
        }
    }
}
