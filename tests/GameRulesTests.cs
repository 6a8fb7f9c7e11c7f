/*
 * Checks game rules straight against the game classes, without the scenes: mode multipliers,
 * paying currency, saving and restoring PlayerPreferences, ability slots and the ability draw,
 * pausing, assignment objectives and reviving. Objects are built in code, With from TestState
 * setting their fields by name and Send calling lifecycle methods such as OnEnable. Handlers added
 * to static events are removed in finally blocks, so a failed assertion leaves nothing listening
 * in later tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Core.Loading;
using Core.Messaging;
using GameState;
using Missions;
using Pawn.Agents;
using Pawn.Effects.Abilities;
using Pawn.Effects.Senders;
using Pawn.Player;
using Pawn.Stats;
using Research;
using TeppichsTools.Data;
using Tracking;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameRulesTests : TestState
    {
        /// <summary>
        /// Builds an unlocked ability of the given type with a sprite; maxLevel defaults to 5, and
        /// the augmentations are the ones it can choose from once at its highest level.
        /// </summary>
        private static Ability NewAbility(AbilityType type, int maxLevel = 5, params Ability[] augmentations) =>
            With(new Ability(), ("abilityType", type), ("maxLevel", maxLevel), ("augmentations", augmentations), ("isUnlocked", true),
                ("sprite", new Sprite()));

        [Fact]
        public void ModesRaiseTheClearRewardByTheirMultipliersAndHordeModeLengthensTheRound()
        {
            // Elite mode is never switched on here, so its multiplier plays no part.
            var config = With(new GamemodeConfig(), ("clearRewardMultiplierHordeMode", 0.25f), ("clearRewardMultiplierNightMode", 0.5f),
                ("clearRewardMultiplierEliteMode", 1f), ("winTime", 300f), ("winTimeHordeMode", 420f));
            // With no mode on, the reward is the base 100 and the round lasts winTime, 300 s.
            Assert.Equal(100f, config.GetClearReward(100));
            Assert.Equal(300f, config.GetWinTime());

            // Setting modes through the bus also stores them in PlayerPreferences. The multipliers
            // add to the base: 100 × (1 + 0.25 + 0.5) = 175, and horde mode swaps in
            // winTimeHordeMode, 420 s.
            GamemodeMessageBus.InvokeOnSetHordeMode(true);
            GamemodeMessageBus.InvokeOnSetNightMode(true);

            Assert.True(PlayerPreferences.hordeMode && PlayerPreferences.nightMode);
            Assert.Equal(175f, config.GetClearReward(100));
            Assert.Equal(420f, config.GetWinTime());
        }

        [Fact]
        public void PayingMoreThanTheBalanceIsRefusedAndChangesNothing()
        {
            // A payment above the balance of 100 fails without taking anything; paying exactly the
            // balance succeeds and leaves 0.
            CurrencyHelper.AddCurrency(100);

            Assert.False(CurrencyHelper.PayCurrency(101));
            Assert.Equal(100, CurrencyHelper.GetCurrencyAmount());
            Assert.True(CurrencyHelper.PayCurrency(100));
            Assert.Equal(0, CurrencyHelper.GetCurrencyAmount());
        }

        [Fact]
        public void PreferencesComeBackFromTheSaveFileAndClearResetsThemAndDeletesIt()
        {
            // A number, a string, a list and a dictionary entry are saved, then overwritten in
            // memory, so Load must bring them back from the file.
            PlayerPreferences.currency = 42;
            PlayerPreferences.lastPlayedVersion = "1.0.0";
            PlayerPreferences.unlockedAgents.Add(3);
            PlayerPreferences.objectiveProgress["A/0"] = 2;
            PlayerPreferences.Save();
            PlayerPreferences.currency = 0;
            PlayerPreferences.unlockedAgents.Clear();

            PlayerPreferences.Load();
            Assert.Equal((42, "1.0.0", 2f), (PlayerPreferences.currency, PlayerPreferences.lastPlayedVersion, PlayerPreferences.objectiveProgress["A/0"]));
            Assert.Equal(new[] { 3 }, PlayerPreferences.unlockedAgents);

            // Clear resets the fields to their defaults and deletes the save file; a Load with no
            // file then keeps the defaults.
            PlayerPreferences.Clear();
            Assert.False(File.Exists(PlayerPreferences.SaveFilePath));
            Assert.Equal((0, null), (PlayerPreferences.currency, PlayerPreferences.lastPlayedVersion));
            Assert.Empty(PlayerPreferences.unlockedAgents);
            PlayerPreferences.Load();
            Assert.Equal(0, PlayerPreferences.currency);
        }

        [Fact]
        public void AnExportedSaveComesBackOnImportAndAMissingFileIsAnError()
        {
            // The export goes to its own file in the persistent data folder, apart from the
            // regular save file.
            string path = Path.Combine(Application.persistentDataPath, "savefile1.sav").Replace('/', '\\');
            PlayerPreferences.currency = 7;
            SaveStateFileIOStreamer.ExportSaveStateToPath(path);
            // A different value is saved after the export, so the import has to overwrite it with
            // the exported 7.
            PlayerPreferences.currency = 99;
            PlayerPreferences.Save();

            SaveStateFileIOStreamer.ImportSaveStateFromPath(path);

            Assert.Equal(7, PlayerPreferences.currency);
            // Importing from a path with no file throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => SaveStateFileIOStreamer.ImportSaveStateFromPath(path + "2"));
        }

        [Fact]
        public void AbilitiesFillTheSlotsOfTheirKindLevelUpToTheirHighestAndAugmentOnce()
        {
            // Five weapons of max level 2, each with an augmentation of its own plus a shared one
            // at index 1, a Greed module, a bonus of max level 99, and a controller that writes
            // module effects into effects.
            var augmentation = NewAbility(AbilityType.Augmentation);
            var weapons = Enumerable.Range(0, 5).Select(_ => NewAbility(AbilityType.Weapon, 2, NewAbility(AbilityType.Augmentation), augmentation)).ToList();
            var greed = With(NewAbility(AbilityType.Module), ("advancedModuleEffects", new AdvancedModuleEffects { currencyMultiplierGreed = true, greedRewardMultiplier = 1.5f }));
            var bonus = NewAbility(AbilityType.Bonus, 99);
            var effects = new AdvancedModuleEffects();
            var controller = new AbilityController(effects);
            // announced keeps the last data sent through the static AbilityChanged event.
            AbilityController.AbilityControllerData announced = null;
            Action<AbilityController.AbilityControllerData> listen = data => announced = data;
            AbilityController.AbilityChanged += listen;
            try
            {
                // Only four weapon slots are open, so the fifth weapon is refused and stays at
                // level 0.
                weapons.ForEach(controller.AddAbilityLevel);
                Assert.Equal(weapons.Take(4), announced.weapons);
                Assert.Equal(0, weapons[4].level);

                // One skill level of slots opens a fifth weapon slot, so the fifth weapon now
                // fits; the Greed module turns on the greed multiplier in the shared effects, and
                // the bonus gains a level without taking a module slot.
                PlayerPreferences.skillLevelAbilitySlots = 1;
                controller.AddAbilityLevel(weapons[4]);
                controller.AddAbilityLevel(greed);
                controller.AddAbilityLevel(bonus);
                Assert.Equal(weapons, announced.weapons);
                Assert.Equal(new[] { greed }, announced.modules);
                Assert.Equal(1, bonus.level);
                Assert.True(effects.currencyMultiplierGreed);
                Assert.Equal(1.5f, effects.greedRewardMultiplier);

                // weapons[0] got level 1 above, so two more calls would make 3, but the level
                // stops at maxLevel 2, where augmenting becomes possible.
                controller.AddAbilityLevel(weapons[0]);
                controller.AddAbilityLevel(weapons[0]);
                Assert.Equal(2, weapons[0].level);
                Assert.True(weapons[0].CanAugment);

                // Index 1 picks the shared augmentation; a weapon augments only once, and its
                // sprite becomes the augmentation's.
                controller.AugmentAbility(weapons[0], 1);
                Assert.True(weapons[0].IsAugmented);
                Assert.False(weapons[0].CanAugment);
                Assert.Same(augmentation.sprite, weapons[0].CurrentSprite);
            }
            finally
            {
                AbilityController.AbilityChanged -= listen;
            }
        }

        [Fact]
        public void TheDrawOffersOnlyOpenAbilitiesThePlayerCanStillTake()
        {
            // Each ability stands for one case of the draw: a weapon unlocked only through the
            // agent, one never unlocked, a module at its highest level with and without an
            // augmentation, a free module, bonus and augmentation unlocked by default, and four
            // weapons the player already holds.
            var agentWeapon = NewAbility(AbilityType.Weapon);
            var lockedWeapon = NewAbility(AbilityType.Weapon);
            var maxedAugmentable = NewAbility(AbilityType.Module, 1, NewAbility(AbilityType.Augmentation));
            var maxed = NewAbility(AbilityType.Module, 1);
            var freeModule = With(NewAbility(AbilityType.Module), ("unlockedByDefault", true));
            var bonus = With(NewAbility(AbilityType.Bonus), ("unlockedByDefault", true));
            var augmentation = With(NewAbility(AbilityType.Augmentation), ("unlockedByDefault", true));
            var ownedWeapons = Enumerable.Range(0, 4).Select(_ => With(NewAbility(AbilityType.Weapon), ("unlockedByDefault", true))).ToList();
            var agent = With(new Agent(), ("unlockedByDefault", true), ("startAbilities", new List<Ability> { agentWeapon, maxedAugmentable, maxed }));
            var holder = With(new AbilityHolder(), ("agentHolder", With(new AgentHolder(), ("agents", new List<Agent> { agent }))),
                ("abilities", ownedWeapons.Concat(new[] { agentWeapon, lockedWeapon, maxedAugmentable, maxed, freeModule, bonus, augmentation }).ToList()));
            // The player object stays inactive, so adding Player runs none of its Awake or
            // OnEnable; the static Player.player then gets a fresh controller.
            var player = new GameObject("Player");
            player.SetActive(false);
            Player.player = player.AddComponent<Player>();
            Player.player.abilityController = new AbilityController(new AdvancedModuleEffects());
            // The four owned weapons take all weapon slots, and both modules reach their highest
            // level, 1.
            ownedWeapons.Concat(new[] { maxedAugmentable, maxed }).ToList().ForEach(Player.player.abilityController.AddAbilityLevel);

            // LoadUnlockStatus overrides the isUnlocked set by NewAbility: the weapon named only
            // among the agent's start abilities becomes unlocked, the one with no source locked.
            holder.LoadUnlockStatus();

            Assert.False(lockedWeapon.isUnlocked);
            Assert.True(agentWeapon.isUnlocked);
            // A draw of 20 returns each eligible ability once: the owned weapons, the maxed module
            // that can still augment, the free module and the bonus. With all four weapon slots
            // taken the agent's weapon is not drawn, nor are the maxed plain module, the locked
            // weapon or the augmentation.
            var drawn = holder.GetRandomAbilities(20).ToList();
            Assert.Equal(new HashSet<Ability>(ownedWeapons.Concat(new[] { maxedAugmentable, freeModule, bonus })), new HashSet<Ability>(drawn));
            // A smaller draw gives three different abilities.
            Assert.Equal(3, holder.GetRandomAbilities(3).Distinct().Count());
        }

        [Fact]
        public void TogglingThePauseStopsAndStartsTime()
        {
            // Each toggle flips the pause state, sets timeScale to 0 or 1 and reports the new
            // state through OnGamePaused.
            var heard = new List<bool>();
            Action<bool> listen = heard.Add;
            MessageBus.OnGamePaused += listen;
            try
            {
                MessageBus.InvokeToggleGamePause();
                Assert.Equal((true, 0f), (MessageBus.IsPaused, Time.timeScale));
                MessageBus.InvokeToggleGamePause();
                Assert.Equal((false, 1f), (MessageBus.IsPaused, Time.timeScale));
                Assert.Equal(new[] { true, false }, heard);
            }
            finally
            {
                MessageBus.OnGamePaused -= listen;
            }
        }

        /// <summary>
        /// Builds one assignment with the given objectives and an agent of id 5 as its reward,
        /// inside a holder enabled through OnEnable; each test pairs it with OnDisable in finally.
        /// </summary>
        private static (AssignmentHolder, Assignment) NewAssignment(params Objective[] objectives)
        {
            var assignment = With(new Assignment { name = "Assignment" }, ("objectives", objectives.ToList()),
                ("rewardAgent", With(new Agent(), ("id", 5))));
            var holder = With(new AssignmentHolder(), ("allAssignments", new List<Assignment> { assignment }));
            Send(holder, "OnEnable");
            return (holder, assignment);
        }

        [Fact]
        public void ObjectivesCountOnlyWhileTheirAssignmentIsInProgressAndSubmittingUnlocksTheRewardAgent()
        {
            var (holder, assignment) = NewAssignment(new Objective { objectiveType = Objective.ObjectiveType.Kills, amount = 2 },
                new Objective { objectiveType = Objective.ObjectiveType.Damage, amount = 100 });
            try
            {
                // A kill before the assignment is accepted does not count.
                TrackingMessageBus.InvokeEnemyKilled(new[] { 1 });
                Assert.Equal(0, assignment.objectives[0].Progress);

                holder.AcceptAssignment(assignment);
                Assert.Equal(new[] { assignment }, holder.ActiveAssignments);
                // One kill and 60 damage leave both objectives short, so submitting is refused;
                // GetProgressString(false) gives the spaced form, 1 / 2.
                TrackingMessageBus.InvokeEnemyKilled(new[] { 1 });
                TrackingMessageBus.InvokeDamageDealt(60);
                Assert.Equal("1 / 2", assignment.objectives[0].GetProgressString(false));
                holder.SubmitAssignment(assignment);
                Assert.False(assignment.Submitted);

                // Two more kills stop at the target, shown compact as 2/2 when passed true, and
                // 120 damage passes 100, completing the assignment; submitting then ends it, frees
                // its slot and unlocks agent 5.
                TrackingMessageBus.InvokeEnemyKilled(new[] { 1 });
                TrackingMessageBus.InvokeEnemyKilled(new[] { 1 });
                TrackingMessageBus.InvokeDamageDealt(60);
                Assert.Equal("2/2", assignment.objectives[0].GetProgressString(true));
                Assert.True(assignment.Completed);
                holder.SubmitAssignment(assignment);

                Assert.True(assignment.Submitted);
                Assert.False(assignment.InProgress);
                Assert.Empty(holder.ActiveAssignments);
                Assert.Contains(5, PlayerPreferences.unlockedAgents);
            }
            finally
            {
                Send(holder, "OnDisable");
            }
        }

        [Fact]
        public void MissionClearsCountForTheirOwnMissionAndDismissingLosesTheProgress()
        {
            var clears = new Objective { objectiveType = Objective.ObjectiveType.MissionClears, missionLevel = 1, amount = 2 };
            var (holder, assignment) = NewAssignment(clears);
            try
            {
                holder.AcceptAssignment(assignment);
                // Only the clear of mission 1 counts toward an objective with missionLevel 1; a
                // clear of mission 0 does not.
                TrackingMessageBus.InvokeMissionCleared(0, false, false, false);
                TrackingMessageBus.InvokeMissionCleared(1, false, false, false);
                Assert.Equal(1, clears.Progress);
                // With level 0 current, the objective for mission 1 is not shown in game.
                PlayerPreferences.currentLevel = 0;
                Assert.False(clears.ShowInGame);

                // Dismissing ends the assignment, discards its progress and frees its slot.
                holder.DismissAssignment(assignment);

                Assert.False(assignment.InProgress);
                Assert.Equal(0, clears.Progress);
                Assert.True(holder.HasEmptyActiveAssignmentSlot);
            }
            finally
            {
                Send(holder, "OnDisable");
            }
        }

        [Fact]
        public void APlayerWithoutHealthMayBeRevivedWhileRebootsLastThenTheRoundIsLost()
        {
            // The agent has 100 as dvMax and one reboot; the player gets it through an agent
            // holder shared with its ability holder.
            var stats = With(new StatResourceConfig(), ("stats", new UnitySerializedDictionary<StatName, float> { [StatName.dvMax] = 100, [StatName.reboots] = 1 }));
            var agent = With(new Agent(), ("statResourceConfig", stats));
            var go = new GameObject("Player");
            // The object stays inactive until all fields are set, so the player starts only when
            // SetActive(true) runs below.
            go.SetActive(false);
            var agents = With(new AgentHolder(), ("agents", new List<Agent> { agent }));
            var player = With(go.AddComponent<Player>(), ("agentHolder", agents), ("abilityHolder", With(new AbilityHolder(), ("agentHolder", agents))));
            AgentMessageBus.selectedAgent = null;
            var heard = new List<string>();
            Action revive = () => heard.Add("revive");
            Action<bool> gameOver = won => heard.Add("won " + won);
            MessageBus.ShowReviveButton += revive;
            MessageBus.GameOver += gameOver;
            try
            {
                go.SetActive(true);
                // Damage equal to dvMax asks for a revive instead of ending the round, and stops
                // time.
                player.ReceiveDamage(new DamageData { amount = 100 });
                Assert.Equal(new[] { "revive" }, heard);
                Assert.Equal(0, Time.timeScale);

                // After the revive 60 damage is survived, so health came back; the next 40 make
                // 100 again, and with no reboot left GameOver is raised with false instead of a
                // second revive request.
                MessageBus.InvokeOnRevive();
                player.ReceiveDamage(new DamageData { amount = 60 });
                Assert.Single(heard);
                player.ReceiveDamage(new DamageData { amount = 40 });
                Assert.Equal(new[] { "revive", "won False" }, heard);
            }
            finally
            {
                MessageBus.ShowReviveButton -= revive;
                MessageBus.GameOver -= gameOver;
            }
        }
    }
}
