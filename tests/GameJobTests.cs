/*
 * Runs the game scene end to end through the helpers of HostTest: each test clicks, toggles,
 * hovers, waits or raises game events through Do, then checks what the scenes show through Shown,
 * Text and Object, and what PlayerPreferences holds. A normal round lasts about 180 s and a horde
 * round about 240 s, as the waits of 181 and 241 show. Tests that set PlayerPreferences before
 * LoadMenu and Play start from those values, while the rest start from the menu as it loads. A
 * path ending in [1] addresses the second sibling of that name.
 */
using System.Linq;
using Core.Loading;
using Pawn.Effects.Abilities;
using Pawn.Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The game scene's jobs, each through the scenes as the example builds them.</summary>
    public class GameJobTests : HostTest
    {
        /// <summary>
        /// Path of the result panel shown when a round ends; its texts carry the city, counts and
        /// rewards of the round.
        /// </summary>
        private const string Result = "Canvas/Result/Panel";
        /// <summary>
        /// Path of the first draft entry; with the [1] suffix it names the second, which is how the
        /// tests pick among the offered abilities.
        /// </summary>
        private const string Entries = "Canvas/Game/Draft/Entries/AbilityDraftEntry(Clone)";

        [Fact]
        public void AMissionPlayedToTheEndIsWonPaidAndRecorded()
        {
            // Menu route into a round with the defaults: first mission, first agent, then Start,
            // after which the boot loading bar shows until the game scene is ready.
            Do("click Menu/Main/Play", "click Menu/Missions/Next", "click Menu/Loadout/AgentPanel/Next", "click Menu/Loadout/Start");
            Assert.True(Shown("Boot/LoadingBar"));
            Do("wait 0.5");
            Assert.Equal(("Game", "100 %"), (Scene, Text("Boot/LoadingBar/loadingText")));
            Assert.False(Shown("Boot/LoadingBar"));

            // The raised events feed the round's counters, which reappear on the result panel: 30
            // currency, 2 kills and 120 damage. After 170 of about 180 seconds the timer shows 9
            // or 10 seconds left, the range covering the 0.5 s load wait.
            Do("raise currency 30", "raise kill 2", "raise damage 120", "wait 170");
            Assert.Matches("00:(09|10)", Text("Canvas/Game/Hud/Timer/Time"));
            // Ten more seconds end the round as a win.
            Do("wait 10");

            Assert.Equal(("Paris", "2", "120", "30"), (Text($"{Result}/cityText"), Text($"{Result}/killsText"), Text($"{Result}/damageText"),
                Text($"{Result}/currencyCollectedText")));
            // The total adds the clear reward to the collected currency, 100 + 30 = 130, which is
            // also the stored balance afterwards.
            Assert.Equal(("100", "130"), (Text($"{Result}/clearRewardText"), Text($"{Result}/totalCurrencyText")));
            Assert.True(Shown($"{Result}/winStamp") && Shown($"{Result}/unlockedResearchNotification"));
            Assert.Contains("[sound] winSound", output.ToString());
            Assert.Equal(130, PlayerPreferences.currency);
            // A first win unlocks both research and game modes.
            Assert.True(PlayerPreferences.isResearchUnlocked && PlayerPreferences.areGamemodesUnlocked);
            // The best time is the round length of about 180 s, hence the range.
            Assert.InRange(PlayerPreferences.bestTimeParis, 179, 181);
            // A plain clear of Paris leaves completedLevel at 0; the next test shows that a horde
            // clear raises it to 1.
            Assert.Equal(0, PlayerPreferences.completedLevel);

            // TryAgain restarts the same mission in the game scene at level 1, with the result
            // panel hidden.
            Do("click Canvas/Result/Panel/TryAgain", "wait 0.5");
            Assert.Equal(("Game", "Level 1"), (Scene, Text("Canvas/Game/Hud/Level/Text")));
            Assert.False(Shown(Result));

            // Levels are set straight in PlayerPreferences so that LoadMenu and Play start at
            // level 3, whose best time is stored as bestTimeWashingtonDc.
            PlayerPreferences.completedLevel = PlayerPreferences.currentLevel = 3;
            LoadMenu();
            Play();
            Do("wait 181");
            Assert.InRange(PlayerPreferences.bestTimeWashingtonDc, 179, 181);
            // On a first clear of this level the round's time becomes the best time, so both texts
            // match.
            Assert.Equal(Text($"{Result}/timeText"), Text($"{Result}/bestTimeText"));
        }

        [Fact]
        public void ModesRaiseTheRewardAndAHordeClearOfParisOpensBerlin()
        {
            // Modes are unlocked by hand, so the mission selection first shows the modes tutorial,
            // which must be dismissed before the horde toggle.
            PlayerPreferences.areGamemodesUnlocked = true;
            LoadMenu();
            Do("click Menu/Main/Play");
            Assert.True(Shown("Menu/Missions/Selection/GamemodesTutorial"));
            Do("click Menu/Missions/Selection/GamemodesTutorial/Dismiss", "toggle Menu/Missions/Selection/GameModes/Horde on");
            // Horde mode lengthens the limit to 240 s and raises the reward to 125, the base 100
            // plus the 25 shown later as the horde bonus; both values are colored to mark the
            // change.
            Assert.Equal("<color=#ffd000>Time limit 240 s", Text("Menu/Missions/Selection/Time"));
            Assert.Equal("<color=#ffd000>125", Text("Menu/Missions/Selection/missionReward"));
            Assert.True(Shown("Menu/Missions/Briefing/hordeModePanel/hordeModeTextFlavor") && !Shown("Menu/Missions/Briefing/nightModePanel"));
            Do("click Menu/Missions/Next", "click Menu/Loadout/AgentPanel/Next", "click Menu/Loadout/Start", "wait 0.5");
            // Giving the player the Greed ability adds a greed bonus to the round's reward.
            Player.player.abilityController.AddAbilityLevel(Resources.Load<Ability>("Greed"));
            // 241 seconds outlast the 240 s horde limit, ending the round as a win.
            Do("wait 241");

            // The total adds clear reward, horde bonus and greed bonus, 100 + 25 + 63 = 188; no
            // currency was raised in this round.
            Assert.Equal(("25", "63", "188"), (Text($"{Result}/hordeModeText"), Text($"{Result}/greedText"), Text($"{Result}/totalCurrencyText")));
            Assert.Equal(188, PlayerPreferences.currency);
            // This horde clear raises completedLevel from 0 to 1 and shows the unlocked-mission
            // notification.
            Assert.Equal(1, PlayerPreferences.completedLevel);
            Assert.True(Shown($"{Result}/unlockedMissionNotification"));

            // Back in the menu Berlin can be picked on the map; its decrease button works, while
            // the increase button is hidden as no later mission is open.
            Do("click Canvas/Result/Panel/Menu", "wait 0.5", "click Menu/Main/Play", "click Menu/Missions/Map/Berlin");
            Assert.Equal("Berlin", Text("Menu/Missions/Selection/missionName"));
            Assert.True(Interactable("Menu/Missions/Selection/decreaseMissionButton"));
            Assert.False(Shown("Menu/Missions/Selection/increaseMissionButton"));
        }

        [Fact]
        public void BerlinOpensTheNextLevelOnlyOnceBeatenInHordeAndNightMode()
        {
            // Starting at level 1, Berlin, with horde mode already on, so Play goes straight into
            // a Berlin horde round.
            PlayerPreferences.completedLevel = PlayerPreferences.currentLevel = 1;
            PlayerPreferences.areGamemodesUnlocked = PlayerPreferences.hordeMode = true;
            LoadMenu();
            Play();
            Do("wait 241");
            // A horde win in Berlin is recorded but does not open the next level on its own.
            Assert.True(PlayerPreferences.beatBerlinHordeMode);
            Assert.Equal(1, PlayerPreferences.completedLevel);

            // The second round is Berlin in night mode; with the horde win already recorded it
            // raises completedLevel to 2.
            PlayerPreferences.hordeMode = false;
            PlayerPreferences.nightMode = true;
            LoadMenu();
            Play();
            Do("wait 181");
            Assert.Equal(2, PlayerPreferences.completedLevel);
        }

        [Fact]
        public void ASideMissionIsPlayedForItsOwnRewardWithoutRetry()
        {
            // Lyon appears on the map only on some menu loads, so the menu is reloaded up to 20
            // times until it shows.
            for (int i = 0; i < 20 && !Shown("Menu/Missions/Map/Lyon"); i++)
            {
                LoadMenu();
                Do("click Menu/Main/Play");
            }

            Do("click Menu/Missions/Map/Lyon");
            Assert.Equal(("Lyon", "Rescue the scientists", "60"), (Text("Menu/Missions/Selection/missionName"),
                Text("Menu/Missions/Selection/missionTarget"), Text("Menu/Missions/Selection/missionReward")));
            Assert.Equal("The streets are quiet. Too quiet.", Text("Menu/Missions/Briefing/briefingTextFlavor"));
            // Selecting Lyon sets currentLevel to 1000, the level number this side mission runs
            // under.
            Assert.Equal(1000, PlayerPreferences.currentLevel);
            Do("click Menu/Missions/Next", "click Menu/Loadout/AgentPanel/Next", "click Menu/Loadout/Start", "wait 181");

            // A side mission pays only its own reward of 60, offers no TryAgain and does not
            // unlock research.
            Assert.Equal(("Lyon", "60"), (Text($"{Result}/cityText"), Text($"{Result}/totalCurrencyText")));
            Assert.False(Shown($"{Result}/TryAgain"));
            Assert.Equal(60, PlayerPreferences.currency);
            Assert.False(PlayerPreferences.isResearchUnlocked);
        }

        [Fact]
        public void ALevelUpDraftStopsTimeUntilAnEntryIsPickedAndFillsItsSlot()
        {
            // One skill level of ability slots opens a fifth weapon slot: Slot4 is unlocked and
            // the slot bar widens to 362.5.
            PlayerPreferences.skillLevelAbilitySlots = 1;
            Play();
            Assert.Equal(362.5f, ((RectTransform)Object("Canvas/Game/Hud/Slots").transform).sizeDelta.x);
            Assert.False(Shown("Canvas/Game/Hud/Slots/Weapons/Slot4/lockedIcon"));
            // Pushing every ability but the shotgun to level 999 leaves only the shotgun and the
            // rifle to draft.
            foreach (var ability in Resources.LoadAll<Ability>("").Where(a => a.name != "Shotgun")) ability.level = 999;
            // The rifle, at its highest level, is still offered as an augmentation.
            Do("raise levelup", "raise levelup");
            // Two level-ups from level 1 reach level 3 and stop time while the first of the two
            // drafts is open.
            Assert.Equal((0f, "Level 3"), (Time.timeScale, Text("Canvas/Game/Hud/Level/Text")));
            Assert.Equal("Reroll (1 left)", Text("Canvas/Game/Draft/Reroll/Text"));
            // The single reroll is spent, so the reroll button hides.
            Do("click Canvas/Game/Draft/Reroll");
            Assert.False(Shown("Canvas/Game/Draft/Reroll"));
            // Draft order is not fixed, so the shotgun entry is found by its name text in the
            // first or the second entry.
            string shotgun = Text($"{Entries}/nameText") == "Shotgun" ? Entries : Entries + "[1]";
            Assert.Equal(("Weapon", "Lvl 1"), (Text($"{shotgun}/typeText"), Text($"{shotgun}/levelText")));

            // Hovering a weapon highlights the empty slot it would fill, here Slot1, next to the
            // rifle in Slot0.
            Do($"hover {shotgun}");
            Assert.True(Shown("Canvas/Game/Hud/Slots/Weapons/Slot1/highlightEmpty"));
            Do($"click {shotgun}");

            // Picking fills Slot1 with the shotgun sprite; the second queued level-up keeps the
            // draft open and time stopped, now offering the shotgun at level 2.
            Assert.Equal("Shotgun", Object("Canvas/Game/Hud/Slots/Weapons/Slot1/image").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Assert.False(Shown("Canvas/Game/Hud/Slots/Weapons/Slot1/highlightEmpty"));
            // The second draft is drawn anew, so the shotgun entry is looked up again.
            shotgun = Text($"{Entries}/nameText") == "Shotgun" ? Entries : Entries + "[1]";
            Assert.Equal((true, 0f, "Lvl 2"), (Shown("Canvas/Game/Draft"), Time.timeScale, Text($"{shotgun}/levelText")));
            Do($"click {shotgun}");
            // Once the last queued draft is answered, the draft closes and time runs at 1 again.
            Assert.Equal((false, 1f), (Shown("Canvas/Game/Draft"), Time.timeScale));
            Assert.Equal("Lvl 2", Text("Canvas/Game/Hud/Slots/Weapons/Slot1/lvlText"));
        }

        [Fact]
        public void AWeaponAtItsHighestLevelIsDraftedAsAChoiceOfAugmentations()
        {
            Play();
            // Two more levels on top of the rifle already in Slot0 bring it to its highest level;
            // every other ability is pushed to 999, so the rifle is the only one left to offer.
            var rifle = Resources.Load<Ability>("Rifle");
            Player.player.abilityController.AddAbilityLevel(rifle);
            Player.player.abilityController.AddAbilityLevel(rifle);
            foreach (var ability in Resources.LoadAll<Ability>("").Where(a => a != rifle)) ability.level = 999;
            Do("raise levelup");
            // A maxed weapon that can still augment is offered as a single entry, with
            // Augmentation as its type and Aug as its level.
            Assert.Equal(("Rifle", "Augmentation", "Aug"), (Text($"{Entries}/nameText"), Text($"{Entries}/typeText"), Text($"{Entries}/levelText")));
            Assert.False(Shown($"{Entries}[1]"));

            // Choosing it fills Entries with three augmentation choices split by two separators;
            // only active children are counted, as inactive ones stay under Entries.
            Do($"click {Entries}");
            Assert.Equal("Choose an augmentation", Text("Canvas/Game/Draft/chooseText"));
            Assert.Equal(new[] { "AugmentationDraftEntry(Clone)", "Separator(Clone)", "AugmentationDraftEntry(Clone)", "Separator(Clone)", "AugmentationDraftEntry(Clone)" },
                Object("Canvas/Game/Draft/Entries").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
            Assert.Equal("Piercing rounds", Text("Canvas/Game/Draft/Entries/AugmentationDraftEntry(Clone)[1]/nameText"));
            // Picking the second choice closes the draft, marks the rifle augmented and swaps
            // Slot0's sprite to RiflePiercing, with Aug as its level text and the augmented marker
            // shown.
            Do("click Canvas/Game/Draft/Entries/AugmentationDraftEntry(Clone)[1]");

            Assert.False(Shown("Canvas/Game/Draft"));
            Assert.True(rifle.IsAugmented);
            Assert.Equal(("RiflePiercing", "Aug"), (Object("Canvas/Game/Hud/Slots/Weapons/Slot0/image").GetComponent<UnityEngine.UI.Image>().sprite.name,
                Text("Canvas/Game/Hud/Slots/Weapons/Slot0/lvlText")));
            Assert.True(Shown("Canvas/Game/Hud/Slots/Weapons/Slot0/augmented"));
        }

        [Fact]
        public void PauseHoldsTheGameTheTutorialKeepsItPausedAndEndingItLoses()
        {
            Play();
            // Pausing shows the pause menu and stops time.
            Do("click Canvas/Game/Hud/Pause");
            Assert.Equal((true, 0f), (Shown("Canvas/Game/PauseMenu"), Time.timeScale));
            // While the tutorial opened from the pause menu is up, Resume changes nothing; only
            // the tutorial's Continue resumes, closing both panels.
            Do("click Canvas/Game/PauseMenu/Tutorial", "click Canvas/Game/PauseMenu/Resume");
            Assert.Equal((true, 0f), (Shown("Canvas/Game/PauseMenu"), Time.timeScale));
            Do("click Canvas/Game/TutorialPanel/Continue");
            Assert.Equal((false, false, 1f), (Shown("Canvas/Game/PauseMenu"), Shown("Canvas/Game/TutorialPanel"), Time.timeScale));

            // Ending the game from the pause menu loses the round with no clear reward and no
            // currency and hides the game canvas; Menu then returns to the menu scene with time
            // running again.
            Do("click Canvas/Game/Hud/Pause", "click Canvas/Game/PauseMenu/EndGame");
            Assert.True(Shown($"{Result}/loseStamp"));
            Assert.Equal(("0", "0"), (Text($"{Result}/clearRewardText"), Text($"{Result}/totalCurrencyText")));
            Assert.False(Shown("Canvas/Game"));
            Do("click Canvas/Result/Panel/Menu", "wait 0.5");
            Assert.Equal(("Menu", 1f), (Scene, Time.timeScale));
            Assert.Equal(0, PlayerPreferences.currency);
        }

        [Fact]
        public void APlayerBeatenDownMayRebootOnceThenTheRoundIsLost()
        {
            Play();
            // 100 damage beats the player down, which pauses time and offers the single reboot.
            Do("raise hit 100");
            Assert.Equal((true, 0f), (Shown("Canvas/Game/ReviveMenu"), Time.timeScale));
            Assert.Equal("Reboot (1 left)", Text("Canvas/Game/ReviveMenu/Revive/Text"));
            // After the reboot 60 damage is survived, so health came back; the next 40 make 100
            // again and, with no reboot left, lose the round and play the lose sound.
            Do("click Canvas/Game/ReviveMenu/Revive", "raise hit 60");
            Assert.Equal((false, 1f), (Shown("Canvas/Game/ReviveMenu"), Time.timeScale));

            Do("raise hit 40");
            Assert.True(Shown($"{Result}/loseStamp"));
            Assert.Contains("[sound] loseSound", output.ToString());
        }

        [Fact]
        public void ACriticalTaskIsAnnouncedToldFollowedAndRewardedWithALootbox()
        {
            Play();
            // The warning shows for 2 s and then gives way to the task's dialog with its
            // description.
            Do("raise taskwarning");
            Assert.True(Shown("Canvas/Game/Hud/TaskWarning"));
            Do("wait 2");
            Assert.Equal((false, "Defend the uplink until the transfer is complete."), (Shown("Canvas/Game/Hud/TaskWarning"),
                Text("Canvas/Game/Hud/TaskDialog/descriptionText")));
            // Five seconds later the dialog is gone; a countdown of 65 s is shown as minutes and
            // seconds, 01:05, and the indicator points toward the task.
            Do("wait 5", "raise taskstart 100 0", "raise taskcountdown 65");
            Assert.Equal((false, "01:05"), (Shown("Canvas/Game/Hud/TaskDialog"), Text("Canvas/Game/Hud/TaskStatus/Countdown")));
            Assert.True(Shown("Canvas/Game/Hud/TaskIndicator/directionPointer"));
            // After success and a short wait, the status and the indicator are both hidden.
            Do("raise tasksuccess", "wait 0.1");
            Assert.False(Shown("Canvas/Game/Hud/TaskStatus") || Shown("Canvas/Game/Hud/TaskIndicator"));

            // Opening a lootbox stops time; after its 2.2 s reveal the popup shows 20 to 50
            // currency and one to three of its five reward slots.
            Do("raise lootbox", "click Canvas/Lootbox/Popup/Open");
            Assert.Equal(0f, Time.timeScale);
            Do("wait 2.2");
            int currency = int.Parse(Text("Canvas/Lootbox/Popup/currencyBonusText"));
            var rewards = Enumerable.Range(0, 5).Where(i => Shown($"Canvas/Lootbox/Popup/Rewards/Reward{i}"))
                .Select(i => Text($"Canvas/Lootbox/Popup/Rewards/Reward{i}/text")).ToList();
            Assert.InRange(currency, 20, 50);
            Assert.InRange(rewards.Count, 1, 3);
            // Claiming closes the popup, restarts time and credits exactly the shown currency to a
            // balance that started at 0; each shown reward names an ability that now has a level.
            Do("click Canvas/Lootbox/Popup/Claim");

            Assert.Equal((false, 1f, currency), (Shown("Canvas/Lootbox/Popup"), Time.timeScale, PlayerPreferences.currency));
            Assert.All(rewards, r => Assert.Contains(Resources.LoadAll<Ability>(""), a => a.inGameName.GetLocalizedString() == r && a.level > 0));
        }

        [Fact]
        public void TheHudFollowsKillsCurrencyCooldownsTheUltimateAndABoss()
        {
            // The second entry of the ultimate list is picked, which the HUD later shows as
            // Overcharge.
            Do("click Menu/Main/Play", "click Menu/Missions/Next", "click Menu/Loadout/AgentPanel/Next",
                "click Menu/Loadout/UltimatePanel/UltimateList/UltimateDisplay(Clone)[1]", "click Menu/Loadout/Start", "wait 0.5");
            // Kills and currency go straight to the HUD counters, a rifle cooldown of 0.4 fills
            // Slot0's cooldown image to 0.4, and a full ultimate charge shows the ready indicator.
            Do("raise kill 3", "raise currency 15", "raise cooldown Rifle 0.4", "raise ultcharge 1");
            Assert.Equal(("3", "15"), (Text("Canvas/Game/Hud/Kills"), Text("Canvas/Game/Hud/Currency")));
            Assert.Equal(0.4f, Object("Canvas/Game/Hud/Slots/Weapons/Slot0/fill").GetComponent<UnityEngine.UI.Image>().fillAmount);
            Assert.True(Shown("Canvas/Game/Hud/Ultimate/readyIndicator"));
            Assert.Equal("Overcharge", Object("Canvas/Game/Hud/Ultimate/ultimateImage").GetComponent<UnityEngine.UI.Image>().sprite.name);
            // Firing the rifle empties its cooldown fill and plays the slot's default animation, a
            // running ultimate hides the ready indicator, and the boss warning shows and is gone
            // after 3 s.
            Do("raise fire Rifle", "raise ultduration 0.5", "raise boss");
            Assert.Equal((0f, "playing default"), (Object("Canvas/Game/Hud/Slots/Weapons/Slot0/fill").GetComponent<UnityEngine.UI.Image>().fillAmount,
                "playing " + Object("Canvas/Game/Hud/Slots/Weapons/Slot0/anim").GetComponent<Animation>().playing));
            Assert.False(Shown("Canvas/Game/Hud/Ultimate/readyIndicator"));
            Assert.True(Shown("Canvas/Game/Hud/BossWarning"));
            Do("wait 3");
            Assert.False(Shown("Canvas/Game/Hud/BossWarning"));
        }
    }
}
