/*
 * Holds the ultimate assets and keeps each one's isUnlocked flag in step with the saved id list.
 * Loading rebuilds every flag from the default and the saved ids, and unlocking sets the flag,
 * stores the id at most once and saves.
 */
using System.Collections.Generic;
using Core.Loading;
using UnityEngine;

namespace Pawn.Ultimates
{
    public class UltimateHolder : ScriptableObject
    {
        public List<Ultimate> ultimates = new List<Ultimate>();

        /// <summary>An ultimate is open by default or once its id is saved as unlocked.</summary>
        public void LoadUltimateUnlockStatus()
        {
            foreach (Ultimate ultimate in ultimates)
            {
                ultimate.isUnlocked = ultimate.unlockedByDefault || PlayerPreferences.unlockedUltimates.Contains(ultimate.id);
            }
        }

        public void UnlockUltimate(Ultimate ultimate)
        {
            ultimate.isUnlocked = true;
            if (!PlayerPreferences.unlockedUltimates.Contains(ultimate.id))
            {
                PlayerPreferences.unlockedUltimates.Add(ultimate.id);
            }

            PlayerPreferences.Save();
        }
    }
}
