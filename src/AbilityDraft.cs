using System;
using System.Collections.Generic;
using System.Linq;
using Core.Loading;
using Core.Messaging;
using Pawn.Effects.Abilities;
using Pawn.Effects.Senders;
using Pawn.Player;
using Pawn.Stats;
using TeppichsTools.Creation.Pools;
using TMPro;
using UI.Buttons;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// Handles the ability draft screen
/// </summary>
namespace UI
{
    public class AbilityDraft : MonoBehaviour
    {
        #region Fields and Properties

        /// <summary>
        /// Handles the abilities
        /// </summary>
        [SerializeField] private AbilityHolder abilityHolder;

        /// <summary>
        /// Fallback abilities if nth else is in the game
        /// </summary>
        [SerializeField] private List<Ability> fallbackAbilities;

        /// <summary>
        /// The text in front, displaying the currently pickable stuff
        /// </summary>
        [SerializeField] private LocalizeStringEvent chooseText;

        /// <summary>
        /// Reroll button control component
        /// </summary>
        [SerializeField] private RerollButton rerollButton;

        /// <summary>
        /// Reroll button GO for editor. Couldnt get it done more elegant
        /// </summary>
        [SerializeField] private GameObject rerollButtonEditor;

        /// <summary>
        /// Prefab for all draft entries (abilities)
        /// </summary>
        [SerializeField] private AbilityDraftEntry abilityDraftEntryPrefab;
        

        /// <summary>
        /// Prefab for all augmentation entries
        /// </summary>
        [SerializeField] private AugmentationDraftEntry augmentationDraftEntryPrefab;
        
        
        /// <summary>
        /// Separator between entries if an ability can be augmented, used the image for convenience
        /// </summary>
        [SerializeField] private Image augmentationDraftSeparator;

        /// <summary>
        /// Parent for pooling
        /// </summary>
        [SerializeField] private Transform poolParent;

        /// <summary>
        /// Text that displays when choosing from new abilities / upgrading
        /// </summary>
        [SerializeField] private LocalizedString chooseGearPrompt;

        /// <summary>
        /// Text that displays when entering augmentation choosing
        /// </summary>
        [SerializeField] private LocalizedString augmentationPrompt;

        /// <summary>
        /// Player object
        /// </summary>
        private Player Player => Player.player;

        /// <summary>
        /// The amount of choices the player gets to weed through
        /// </summary>
        private int NumberOfChoices
        {
            // BonusChoices acts as a probability: a stat of 0.3 gives four choices about 30% of
            // the time, otherwise three.
            get
            {
                if (Player && UnityEngine.Random.value < Player.StatContainer.GetStatValue(StatName.BonusChoices))
                    return 4;
                else
                    return 3;
            }
        }

        /// <summary>
        /// The stat is truncated, so 2.9 allows two redrafts; with no player there are none.
        /// </summary>
        private int MaxRedrafts => Player == null ? 0 : (int) Player.StatContainer.GetStatValue(StatName.RedraftCount);
        

        /// <summary>
        /// Pool for the prefab
        /// </summary>
        private PrefabObjectPool<AbilityDraftEntry> entryPool;
        
        /// <summary>
        /// Pool for the prefab
        /// </summary>
        private PrefabObjectPool<AugmentationDraftEntry> augmentationEntryPool;
        
        /// <summary>
        /// Pool for the prefab
        /// </summary>
        private PrefabObjectPool<Image> separatorPool;
        
        /// <summary>
        /// the times the player has already redrafted this one.
        /// </summary>
        private int timesRedrafted;

        #endregion
        #region Events

        /// <summary>
        /// Pools are built before the first OnEnable, which calls RefreshChoices and draws from
        /// them.
        /// </summary>
        private void Awake()
        {
            entryPool = new PrefabObjectPool<AbilityDraftEntry>(abilityDraftEntryPrefab, poolParent);
            augmentationEntryPool = new PrefabObjectPool<AugmentationDraftEntry>(augmentationDraftEntryPrefab, poolParent);
            separatorPool = new PrefabObjectPool<Image>(augmentationDraftSeparator, poolParent);
            abilityHolder.LoadUnlockStatus();
            DraftMessageBus.OnShowAbilityAugmentationOptions += ShowAugmentationOptions;
        }

        /// <summary>
        /// Every time the draft canvas is shown, a fresh set of choices is drawn.
        /// </summary>
        private void OnEnable()
        {
            RefreshChoices();
        }

        private void OnDestroy()
        {
            DraftMessageBus.OnShowAbilityAugmentationOptions -= ShowAugmentationOptions;
        }

        #endregion
        #region Private methods

        /// <summary>
        /// Shows the reroll button only while redrafts remain, and draws a new set of entries after
        /// releasing the old ones.
        /// </summary>
        public void RefreshChoices()
        {
            rerollButton.SetRedraftsLeftText(MaxRedrafts - timesRedrafted);
            rerollButton.gameObject.SetActive(timesRedrafted < MaxRedrafts);
            chooseText.StringReference = chooseGearPrompt;
            ClearAllEntries();

            IEnumerable<Ability> abilities = abilityHolder.GetRandomAbilities(NumberOfChoices);

            // The draw is materialised once for the count and enumerated again; if it yields
            // nothing, the fallback list fills the draft so something is always offered.
            if (abilities.ToList().Count > 0)
            {
                foreach (Ability a in abilities)
                {
                    entryPool.Next().SetEntry(a);
                }
            }
            else
            {
                foreach (Ability a in fallbackAbilities)
                {
                    entryPool.Next().SetEntry(a);
                }
            }

            // Focus goes to the first entry for controller navigation; an empty pool would make
            // FirstOrDefault return null and throw.
            SelectFirstAbilityDraftEntry();
        }

        /// <summary>
        /// Called by the reroll button; the counter is never reset in this class, so redrafts are
        /// counted across all drafts of this instance.
        /// </summary>
        public void RefreshChoicesLimited()
        {
            timesRedrafted++;
            RefreshChoices();
        }

        /// <summary>
        /// Replaces the ability entries with one entry per augmentation, with a separator only
        /// between neighbours, so three augmentations get two separators.
        /// </summary>
        private void ShowAugmentationOptions(Ability ability)
        {
            // Rerolls are not offered while choosing an augmentation.
            rerollButton.gameObject.SetActive(false);
            chooseText.StringReference = augmentationPrompt;
            ClearAllEntries();
            for (int i = 0; i < ability.Augmentations.Length; i++)
            {
                augmentationEntryPool.Next().SetAugmentationEntry(ability, i);
                if (i < ability.Augmentations.Length - 1)
                {
                    separatorPool.Next();
                }
            }

            SelectFirstAugmentationDraftEntry();
        }

        private void SelectFirstAbilityDraftEntry()
        {
            EventSystem.current.SetSelectedGameObject(entryPool.InUse.FirstOrDefault().gameObject);
        }

        private void SelectFirstAugmentationDraftEntry()
        {
            EventSystem.current.SetSelectedGameObject(augmentationEntryPool.InUse.FirstOrDefault().gameObject);
        }

        private void ClearAllEntries()
        {
            entryPool.ReleaseAll();
            augmentationEntryPool.ReleaseAll();
            separatorPool.ReleaseAll();
        }
        #endregion

 
    }
}
