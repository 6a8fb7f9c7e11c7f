/*
 * Builds the list of selectable ultimates from a pool of UltimateDisplay objects. Each rebuild
 * puts a "no ultimate" entry first, followed by one entry per ultimate in the holder. On Start it
 * loads the unlock status, builds the list and selects the choice saved in PlayerPreferences.
 * After an unlock it rebuilds the list so the lock visuals update, then selects the ultimate that
 * was just unlocked.
 */
using System;
using System.Linq;
using Pawn.Ultimates;
using TeppichsTools.Creation.Pools;
using UnityEngine;

namespace UI.Ultimates
{
    public class UltimateSelection : MonoBehaviour
    {
        [SerializeField] private UltimateHolder ultimateHolder;
        [SerializeField] private UltimateDisplay displayPrefab;
        [SerializeField] private Transform poolParent;
        
        [SerializeField] private GameObject ultimateUnlockMessage;
        
        private PrefabObjectPool<UltimateDisplay> displayPool;

        private void Awake()
        {
            // The pool is created in Awake so it exists before Start and before any unlock event.
            displayPool = new PrefabObjectPool<UltimateDisplay>(displayPrefab, poolParent);
            UltimateMessageBus.OnUnlockUltimate += OnUnlockUltimate;
        }

        private void Start()
        {
            // The unlock status is loaded before Refresh, so locked indicators and button colors
            // match the saved state.
            ultimateHolder.LoadUltimateUnlockStatus();
            Refresh();
            
            // An id of 0 in the saved choice means no ultimate; an id absent from the holder falls
            // back to the first entry, which is no ultimate.
            (displayPool.InUse.FirstOrDefault(display => display.ultimate != null ? display.ultimate.id == Core.Loading.PlayerPreferences.currentUltimate
                    : Core.Loading.PlayerPreferences.currentUltimate == 0) ?? displayPool.InUse.First()).Select();
        }

        private void OnDestroy()
        {
            UltimateMessageBus.OnUnlockUltimate -= OnUnlockUltimate;
        }

        private void OnUnlockUltimate(Ultimate ultimate)
        {
            Refresh();
            // Refresh comes first, so the pool already holds a display for this ultimate. First
            // throws if the holder has no matching entry.
            displayPool.InUse.First(display => display.ultimate == ultimate).Select();
        }

        private void Refresh()
        {
            // Every display is released before the list is rebuilt, so displays are reused instead
            // of piling up.
            displayPool.ReleaseAll();
            
            // The unlock hint shows while at least one ultimate is still locked.
            ultimateUnlockMessage.SetActive(ultimateHolder.ultimates.Count(x => !x.isUnlocked) > 0);
            
            // The "no ultimate" entry is always taken from the pool first.
            displayPool.Next().SetUltimate(null);
            foreach (Ultimate ultimate in ultimateHolder.ultimates)
            {
                displayPool.Next().SetUltimate(ultimate);
            }
        }
    }
}
