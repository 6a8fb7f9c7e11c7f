/*
 * Collects statistics for one round by listening to message bus events from Awake on, then fills
 * the result screen when GameOver is raised and, on a win, pays the clear reward and records best
 * times and unlocks. Damage, kills, currency, the level reached and active play time build up in
 * fields. Active time is the time since Awake minus closed pauses, each measured between
 * StartPause and EndPause. GameOver must come before OnResultScreen, because OnShow drops every
 * subscription and plays the win or lose sound chosen from the flag that GameOver stored.
 */
using System;
using System.Collections.Generic;
using Core.Loading;
using Core.Messaging;
using Core.Messaging.UI;
using GameState;
using DG.Tweening;
using Missions;
using Pawn.Player;
using Pawn.Stats;
using Pawn.Ultimates;
using TMPro;
using Tracking;
using UI;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace UI
{
    public class ResultScreen : MonoBehaviour
    {
        [SerializeField] private LocalizeStringEvent cityText;
        [SerializeField] private LocalizeStringEvent objectiveText;

        [SerializeField] private Image agentImage;
        [SerializeField] private Image ultimateImage;
        [SerializeField] private SkillsSlotDisplayController skillsSlotDisplayController;
        [SerializeField] private AbilitiesSlotDisplayController abilitiesSlotDisplayController;

        [SerializeField] private TMP_Text levelText;
        [SerializeField] private TMP_Text damageText;
        [SerializeField] private TMP_Text killsText;
        [SerializeField] private TMP_Text bestTimeText;
        [SerializeField] private TMP_Text timeText;
        [FormerlySerializedAs("aetherCollectedText")] [SerializeField] private TMP_Text currencyCollectedText;
        [SerializeField] private TMP_Text clearRewardText;
        [FormerlySerializedAs("totalCoinsText")] [SerializeField] private TMP_Text totalCurrencyText;

        [SerializeField] private GameObject hordeModePlus;
        [SerializeField] private GameObject nightModePlus;
        [SerializeField] private GameObject eliteModePlus;

        [SerializeField] private GameObject hordeModeIcon;
        [SerializeField] private GameObject nightModeIcon;
        [SerializeField] private GameObject eliteModeIcon;

        [SerializeField] private TMP_Text hordeModeText;
        [SerializeField] private TMP_Text nightModeText;
        [SerializeField] private TMP_Text eliteModeText;

        [SerializeField] private GameObject greedPlus;
        [SerializeField] private GameObject greedIcon;
        [SerializeField] private TMP_Text greedText;

        [SerializeField] private GameObject winStamp;
        [SerializeField] private GameObject loseStamp;

        [SerializeField] private GameObject tryAgainButton;

        [SerializeField] private GameObject unlockedMissionNotification;
        [SerializeField] private GameObject unlockedResearchNotificationPopup;
        [SerializeField] private GameObject unlockedResearchNotification;

        /// <summary>
        /// Supplies the per-mode clear reward multipliers and GetClearReward, which decides the
        /// amount actually paid.
        /// </summary>
        [SerializeField] private GamemodeConfig gamemodeConfig;

        [SerializeField] private AudioClip winSound;
        [SerializeField] private AudioClip loseSound;

        /// <summary>
        /// These running totals change only through the event handlers, so they stop changing once
        /// OnShow unsubscribes.
        /// </summary>
        private float totalDamageDealtThisRound = 0;
        private int monstersKilledThisRound = 0;
        private int currencyEarned = 0;
        /// <summary>
        /// startTime is set in Awake, pauseTime sums the length of every closed pause, and
        /// pauseStartTime holds the start of the current pause.
        /// </summary>
        private float startTime;
        private float pauseTime;
        private float pauseStartTime;
        private bool isWon;

        /// <summary>
        /// Starts at 1 and is overwritten with the new level on each LevelUp, so it holds the last
        /// level reached rather than a count.
        /// </summary>
        private int levelsReachedThisRound = 1;

        /// <summary>
        /// Best times exist only for the main levels 0 to 3; anything else yields -1, which hides the
        /// best-time text.
        /// </summary>
        private float BestTimeForLevel
        {
            get
            {
                return PlayerPreferences.currentLevel switch
                {
                    0 => PlayerPreferences.bestTimeParis,
                    1 => PlayerPreferences.bestTimeBerlin,
                    2 => PlayerPreferences.bestTimeAtlantis,
                    3 => PlayerPreferences.bestTimeWashingtonDc,
                    _ => -1
                };
            }
        }

        /// <summary>
        /// Example: Awake at 10 s, now 130 s and 15 s of closed pauses gives 130 - 10 - 15 = 105 s;
        /// a pause still open is counted as play.
        /// </summary>
        private float ActiveGameTime => Time.time - startTime - pauseTime;

        private void Awake()
        {
            startTime = Time.time;
            SubscribeEvents();
        }

        private void OnDestroy()
        {
            UnsubscribeEvents();
        }
        
        /// <summary>
        /// The ignored int parameter lets this method subscribe directly to LevelUp, so a level-up
        /// opens a pause that the draft pick closes.
        /// </summary>
        private void StartPause(int _ = 0)
        {
            pauseStartTime = Time.time;
        } 

        private void EndPause()
        {
            // Adds only the span since the last StartPause; a second StartPause before this call
            // overwrites the start, so the earlier part of that pause is counted as play.
            pauseTime += Time.time - pauseStartTime;
        }

        private void OnGamePaused(bool isPaused)
        {
            if(isPaused)
                StartPause();
            else
                EndPause();
        }
        
        private void AddCurrency(int amount)
        {
            currencyEarned += amount;
        }

        /// <summary>
        /// Counts one kill per EnemyKilled event; the enemy values passed in are not read.
        /// </summary>
        private void AddKills(IEnumerable<int> enemies)
        {
            monstersKilledThisRound += 1;
        }

        private void AddDamage(float damage)
        {
            totalDamageDealtThisRound += damage;
        }

        private void OnLevelUp(int newLevel)
        {
            levelsReachedThisRound = newLevel;
        }

        /// <summary>
        /// Fills every result field, then, only for a won non-tutorial round, stores records, pays
        /// rewards and raises tracking events.
        /// </summary>
        private void GameOver(bool isWon)
        {
            this.isWon = isWon;
            
            // Level numbers split the modes: 1000 to 9999 is a side mission, 10000 and above a
            // tutorial, and anything lower a main mission.
            var isSideMission = PlayerPreferences.currentLevel is > 999 and < 10000;
            var isTutorial = PlayerPreferences.currentLevel > 9999;
            
            tryAgainButton.SetActive(!isSideMission);
            if (isSideMission)
            {
                cityText.StringReference = MissionMessageBus.selectedSideMission.location.title;
                objectiveText.StringReference = MissionMessageBus.selectedSideMission.setup.description;
            }
            else
            {
                cityText.StringReference = MissionMessageBus.selectedMission.title;
                objectiveText.StringReference = MissionMessageBus.selectedMission.task;
            }
            
            // The agent, ultimate and slot icons show the loadout as it stands at game over.
            RefreshLoadouts();

            levelText.text = levelsReachedThisRound.ToString();
            // The damage total is truncated toward zero for display.
            damageText.text = ((int) totalDamageDealtThisRound).ToString();
            killsText.text = monstersKilledThisRound.ToString();
            // The mm:ss format shows only the minutes part of the time, so a run of 65 minutes
            // shows as 05:00.
            timeText.text = TimeSpan.FromSeconds(ActiveGameTime).ToString(@"mm\:ss");
            // Shows the stored record first; a new record set further down refreshes the text
            // again.
            SetBestTimeText();
            currencyCollectedText.text = currencyEarned.ToString();

            // The base clear reward comes from the side mission's setup or from the main mission.
            var clearReward = isSideMission
                ? MissionMessageBus.selectedSideMission.setup.currencyReward
                : MissionMessageBus.selectedMission.currencyReward;
            
            // A loss still shows the line, but with 0.
            clearRewardText.text = (isWon ? clearReward : 0).ToString();

            // Each mode line shows clearReward times that mode's multiplier, truncated by the int
            // cast, e.g. 100 * 1.5 = 150. Its icon, plus sign and text are visible only while the
            // mode is on, and the text reads 0 on a loss. These lines are display only; the paid
            // amount comes from GetClearReward below.
            var hordeMultiplierClearReward = (int) (clearReward * gamemodeConfig.clearRewardMultiplierHordeMode);
            hordeModeIcon.SetActive(GamemodeMessageBus.HordeMode);
            hordeModePlus.SetActive(GamemodeMessageBus.HordeMode);
            hordeModeText.gameObject.SetActive(GamemodeMessageBus.HordeMode);
            hordeModeText.text = (isWon ? hordeMultiplierClearReward : 0).ToString();

            var nightMultiplierClearReward = (int) (clearReward * gamemodeConfig.clearRewardMultiplierNightMode);
            nightModeIcon.SetActive(GamemodeMessageBus.NightMode);
            nightModePlus.SetActive(GamemodeMessageBus.NightMode);
            nightModeText.gameObject.SetActive(GamemodeMessageBus.NightMode);
            nightModeText.text = (isWon ? nightMultiplierClearReward : 0).ToString();
            
            var eliteMultiplierClearReward = (int) (clearReward * gamemodeConfig.clearRewardMultiplierEliteMode);
            eliteModeIcon.SetActive(GamemodeMessageBus.EliteMode);
            eliteModePlus.SetActive(GamemodeMessageBus.EliteMode);
            eliteModeText.gameObject.SetActive(GamemodeMessageBus.EliteMode);
            eliteModeText.text = (isWon ? eliteMultiplierClearReward : 0).ToString();

            // Greed counts only on a win with the player's greed currency effect set; otherwise
            // its factor is 1 and its bonus 0.
            var isGreed = isWon && Player.player.AdvancedModuleEffects.currencyMultiplierGreed;
            var greedRewardMultiplier = Player.player.AdvancedModuleEffects.greedRewardMultiplier;
            var greedRewardMultiplierOnClearRewardTotal = isGreed ? greedRewardMultiplier : 1f;
            // The full clear reward as GamemodeConfig.GetClearReward computes it, rounded up, or 0
            // on a loss.
            var clearRewardInGreedMultiplier = isWon ? Mathf.CeilToInt(gamemodeConfig.GetClearReward(clearReward)) : 0;
            // The bonus is only the extra share: a reward of 200 with a multiplier of 1.5 gives
            // ceil(200 * 0.5) = 100.
            var greedMultiplierBonus = Mathf.CeilToInt(clearRewardInGreedMultiplier * (greedRewardMultiplierOnClearRewardTotal - 1f));
            greedIcon.SetActive(isGreed);
            greedPlus.SetActive(isGreed);
            greedText.gameObject.SetActive(isGreed);
            greedText.text = greedMultiplierBonus.ToString();

            // The total shown also includes currency picked up during the round, but only the
            // clear reward and greed bonus are added through CurrencyHelper below.
            var totalReward = currencyEarned + clearRewardInGreedMultiplier + greedMultiplierBonus;
            totalCurrencyText.text = totalReward.ToString();

            winStamp.SetActive(isWon);
            loseStamp.SetActive(!isWon);

            // Losses and tutorials stop here, so they store no record, pay no reward and raise no
            // tracking event.
            if(!isWon || isTutorial) return;

            // The active time is read after the round has ended; a level without a record yet (0 or
            // below) takes this time as its first.
            if (BestTimeForLevel <= 0 || ActiveGameTime < BestTimeForLevel)
            {
                // Side missions pass the test above because their best time reads as -1, but
                // SetLevelBestTime returns early for them.
                SetLevelBestTime();
                SetBestTimeText();
            }
            
            // The reward and the greed bonus are paid as two separate additions.
            CurrencyHelper.AddCurrency(clearRewardInGreedMultiplier);
            CurrencyHelper.AddCurrency(greedMultiplierBonus);

            if (isSideMission)
            {
                var sideMission = MissionMessageBus.selectedSideMission;
                // Side missions report their setup id, location id, location type and mode flags;
                // only main missions go on to HandleUnlocks.
                TrackingMessageBus.InvokeSideMissionCleared(sideMission.setup.id, sideMission.location.id, (int)sideMission.locationType, sideMission.nightMode, sideMission.eliteMode);
            }
            else
            {
                TrackingMessageBus.InvokeMissionCleared(PlayerPreferences.currentLevel, PlayerPreferences.hordeMode, PlayerPreferences.nightMode, PlayerPreferences.eliteMode);
                HandleUnlocks();
            }
        }

        /// <summary>
        /// Without a selected ultimate the ultimate image is hidden instead of given a sprite.
        /// </summary>
        private void RefreshLoadouts()
        {
            agentImage.sprite = Pawn.Agents.AgentMessageBus.selectedAgent.sprite;
            if (UltimateMessageBus.selectedUltimate != null)
            {
                ultimateImage.sprite = UltimateMessageBus.selectedUltimate.sprite;    
            }
            else
            {
                ultimateImage.gameObject.SetActive(false);
            }

            skillsSlotDisplayController.FillSlots();
            abilitiesSlotDisplayController.FillSlots();
        }

        /// <summary>
        /// Records which modes this level has been beaten with; each flag only ever turns on
        /// because it is ORed with its stored value. The next level unlocks when completedLevel is
        /// at or below this level and the required modes are all beaten: horde for level 0, horde
        /// and night for 1, and all three for 2 and 3.
        /// </summary>
        private void HandleUnlocks()
        {
            var assignedNewHighScore = false;
            switch (PlayerPreferences.currentLevel)
            {
                case 0:
                    PlayerPreferences.beatParisHordeMode = PlayerPreferences.hordeMode || PlayerPreferences.beatParisHordeMode;
                    PlayerPreferences.beatParisNightMode = PlayerPreferences.nightMode || PlayerPreferences.beatParisNightMode;
                    PlayerPreferences.beatParisEliteMode = PlayerPreferences.eliteMode || PlayerPreferences.beatParisEliteMode;
                    assignedNewHighScore = PlayerPreferences.completedLevel <= PlayerPreferences.currentLevel && PlayerPreferences.beatParisHordeMode;
                    break;
                case 1:
                    PlayerPreferences.beatBerlinHordeMode = PlayerPreferences.hordeMode || PlayerPreferences.beatBerlinHordeMode;
                    PlayerPreferences.beatBerlinNightMode = PlayerPreferences.nightMode || PlayerPreferences.beatBerlinNightMode;
                    PlayerPreferences.beatBerlinEliteMode = PlayerPreferences.eliteMode || PlayerPreferences.beatBerlinEliteMode;
                    assignedNewHighScore = PlayerPreferences.completedLevel <= PlayerPreferences.currentLevel && PlayerPreferences.beatBerlinHordeMode && PlayerPreferences.beatBerlinNightMode;
                    break;
                case 2:
                    PlayerPreferences.beatAtlantisHordeMode = PlayerPreferences.hordeMode || PlayerPreferences.beatAtlantisHordeMode;
                    PlayerPreferences.beatAtlantisNightMode = PlayerPreferences.nightMode || PlayerPreferences.beatAtlantisNightMode;
                    PlayerPreferences.beatAtlantisEliteMode = PlayerPreferences.eliteMode || PlayerPreferences.beatAtlantisEliteMode;
                    assignedNewHighScore = PlayerPreferences.completedLevel <= PlayerPreferences.currentLevel
                                           && PlayerPreferences.beatAtlantisHordeMode && PlayerPreferences.beatAtlantisNightMode && PlayerPreferences.beatAtlantisEliteMode;
                    break;
                case 3:
                    PlayerPreferences.beatArea51HordeMode = PlayerPreferences.hordeMode || PlayerPreferences.beatArea51HordeMode;
                    PlayerPreferences.beatArea51NightMode = PlayerPreferences.nightMode || PlayerPreferences.beatArea51NightMode;
                    PlayerPreferences.beatArea51EliteMode = PlayerPreferences.eliteMode || PlayerPreferences.beatArea51EliteMode;
                    assignedNewHighScore = PlayerPreferences.completedLevel <= PlayerPreferences.currentLevel
                                           && PlayerPreferences.beatArea51HordeMode && PlayerPreferences.beatArea51NightMode && PlayerPreferences.beatArea51EliteMode;
                    break;
            }

            if (assignedNewHighScore)
            {
                // Max keeps completedLevel from going down; e.g. completed 1 while playing level 1
                // gives 2. The notification shows only while completedLevel stays below 4.
                PlayerPreferences.completedLevel =
                    Mathf.Max(PlayerPreferences.completedLevel, PlayerPreferences.currentLevel + 1);
                
                unlockedMissionNotification.SetActive(PlayerPreferences.completedLevel < 4);
            }
            
            // True only on the win that first sets the research flag, so the research
            // notifications appear once.
            var researchWasUnlocked = !PlayerPreferences.isResearchUnlocked;
            if (researchWasUnlocked)
            {
                PlayerPreferences.isResearchUnlocked = true;
            }
            
            // Game modes are unlocked on the same win, with no notification of their own.
            if (!PlayerPreferences.areGamemodesUnlocked)
            {
                PlayerPreferences.areGamemodesUnlocked = true;
            }

            unlockedResearchNotification.SetActive(researchWasUnlocked);
            unlockedResearchNotificationPopup.SetActive(researchWasUnlocked);
        }

        private void SetBestTimeText()
        {
            // A record of 0 or less, including the -1 for levels with no record slot, hides the
            // text.
            bestTimeText.gameObject.SetActive(BestTimeForLevel > 0);
            if (BestTimeForLevel > 0)
            {
                bestTimeText.text = TimeSpan.FromSeconds(BestTimeForLevel).ToString(@"mm\:ss");
            }
        }

        private void SetLevelBestTime()
        {
            // Side missions and tutorials store no best time.
            if(PlayerPreferences.currentLevel > 999) return;

            switch (PlayerPreferences.currentLevel)
            {
                case 0:
                    // Stores ActiveGameTime as it is when this runs, after the round has ended.
                    PlayerPreferences.bestTimeParis = ActiveGameTime;
                    break;
                case 1:
                    PlayerPreferences.bestTimeBerlin = ActiveGameTime;
                    break;
                case 2:
                    PlayerPreferences.bestTimeAtlantis = ActiveGameTime;
                    break;
                case 3:
                    PlayerPreferences.bestTimeWashingtonDc = ActiveGameTime;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// LevelUp drives both StartPause and OnLevelUp, and DraftEntryPicked closes that pause, so
        /// time spent choosing a draft entry is not counted as play.
        /// </summary>
        private void SubscribeEvents()
        {
            TrackingMessageBus.DamageDealt += AddDamage;
            TrackingMessageBus.EnemyKilled += AddKills;
            GameplayMessageBus.LevelUp += StartPause;
            GameplayMessageBus.LevelUp += OnLevelUp;
            
            GameplayMessageBus.DraftEntryPicked += EndPause;

            GameplayMessageBus.OnGetCurrency += AddCurrency;
            MessageBus.OnGamePaused += OnGamePaused;
            MessageBus.GameOver += GameOver;
            MessageBus.OnResultScreen += OnShow;
        }

        /// <summary>
        /// Must remove every handler added in SubscribeEvents; it runs from both OnShow and
        /// OnDestroy.
        /// </summary>
        private void UnsubscribeEvents()
        {
            TrackingMessageBus.DamageDealt -= AddDamage;
            TrackingMessageBus.EnemyKilled -= AddKills;
            
            GameplayMessageBus.LevelUp -= StartPause;
            GameplayMessageBus.LevelUp -= OnLevelUp;
            GameplayMessageBus.DraftEntryPicked -= EndPause;
            
            GameplayMessageBus.OnGetCurrency -= AddCurrency;
            MessageBus.OnGamePaused -= OnGamePaused;
            MessageBus.GameOver -= GameOver;
            MessageBus.OnResultScreen -= OnShow;
        }

        /// <summary>
        /// Unsubscribing first freezes the statistics, so later events cannot change them, then the
        /// sound for the outcome stored by GameOver plays.
        /// </summary>
        private void OnShow()
        {
            UnsubscribeEvents();
            MessageBus.InvokePlayAudio(isWon ? winSound : loseSound);
        }
    }
}
