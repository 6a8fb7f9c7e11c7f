/*
 * Shows one pooled slot for each passive skill with a current level above zero, with its sprite
 * and level text, and hides the whole skills section when none qualify. FillSlots first releases
 * every slot from the previous fill, so it can be called again to rebuild the display.
 */
using System.Linq;
using Pawn.Stats;
using TeppichsTools.Creation.Pools;
using UnityEngine;

namespace UI
{
    public class SkillsSlotDisplayController : MonoBehaviour
    {
        [SerializeField] private Transform slotParent;
        [SerializeField] private GameObject skillsParent;
        [SerializeField] private SlotDisplay slotDisplayPrefab;
        [SerializeField] private PassiveSkillHolder skillHolder;
        [SerializeField] private SlotDisplaySetup slotDisplaySetup;

        private PrefabObjectPool<SlotDisplay> displayPool;

        private void Awake()
        {
            // The pool is created here, so FillSlots must not run before Awake.
            displayPool = new PrefabObjectPool<SlotDisplay>(slotDisplayPrefab, slotParent);
        }

        public void FillSlots()
        {
            displayPool.ReleaseAll();

            // The section is switched off first and turned back on by the first skill that passes
            // the filter, so it stays hidden when none do.
            skillsParent.SetActive(false);
            
            foreach (var skill in skillHolder.passiveSkills.Where(skill => skill.currentLevel > 0))
            {
                skillsParent.SetActive(true);
                FillSlotForSkill(skill);                
            }
        }
        
        private void FillSlotForSkill(PassiveSkill skill)
        {
            // The holder's level, not skill.currentLevel, decides the slot and its text; a level
            // of 0 or less takes no slot.
            var skillHolderPassiveSkillLevel = skillHolder.GetPassiveSkillLevel(skill);
            if (skillHolderPassiveSkillLevel <= 0) return;
            
            var slot = displayPool.Next();
            slot.UseSlot(true, skill.sprite);
            slot.SetLevelText(slotDisplaySetup.GetLevelStringForSkill(skill), skillHolderPassiveSkillLevel);
        }
    }
}
