/*
 * Drives the menu and game scenes through the shared host with text commands (click, select, move,
 * slide, toggle, pick, type, wait, raise, back, hover, leave), then checks PlayerPreferences and
 * the objects shown at given hierarchy paths. Each test begins in a reloaded menu with cleared
 * preferences, so the currency and flags set at its top are its only starting state. One test
 * changes loaded assets directly and restores them in a finally block, because those assets stay
 * loaded after the menu reloads.
 */
using System.IO;
using System.Linq;
using Core.Loading;
using Pawn.Stats;
using Research;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The menu's jobs, each through the scenes as the example builds them.</summary>
    public class MenuJobTests : HostTest
    {
        /// <summary>
        /// Path of the agent displays the loadout spawns; tests append a bracketed index to reach
        /// one, and the grid test hides the bare-path display to shift the grid.
        /// </summary>
        private const string Agents = "Menu/Loadout/AgentPanel/AgentGrid/AgentDisplay(Clone)";
        private const string Ultimates = "Menu/Loadout/UltimatePanel/UltimateList/UltimateDisplay(Clone)";

        [Fact]
        public void BuyingAnAgentPaysForItAndLetsThePlayerGoOnWithIt()
        {
            // 350 covers the 300 price read below and leaves 50 after the purchase.
            PlayerPreferences.currency = 350;
            // A locked agent can be selected and viewed, but Next stays disabled until it is
            // bought.
            Do("click Menu/Main/Play", "click Menu/Missions/Next", $"click {Agents}[2]");
            Assert.Equal("Tove Lind", Text("Menu/Loadout/AgentPanel/Description/agentNameText"));
            Assert.False(Interactable("Menu/Loadout/AgentPanel/Next"));
            Assert.Equal("300", Text("Menu/Loadout/AgentPanel/UnlockAgent/costText"));

            Do("click Menu/Loadout/AgentPanel/UnlockAgent/Buy");

            Assert.Equal(50, PlayerPreferences.currency);
            Assert.Equal(new[] { 2 }, PlayerPreferences.unlockedAgents);
            Assert.False(Shown($"{Agents}[2]/lockedIndicator"));
            Assert.False(Shown("Menu/Loadout/AgentPanel/UnlockAgent"));
            Assert.True(Interactable("Menu/Loadout/AgentPanel/Next"));
            // Buying also makes the agent current, so Next works without another click.
            Assert.Equal(2, PlayerPreferences.currentAgent);
        }

        [Fact]
        public void ALockedUltimateHoldsBackTheStartUntilItIsBought()
        {
            // 100 is below the ultimate's price, so while it is chosen Start is hidden and Buy is
            // disabled.
            PlayerPreferences.currency = 100;
            Do("click Menu/Main/Play", "click Menu/Missions/Next", "click Menu/Loadout/AgentPanel/Next", $"click {Ultimates}[2]");
            Assert.False(Shown("Menu/Loadout/Start"));
            Assert.False(Interactable("Menu/Loadout/UltimatePanel/UnlockUltimate/Buy"));

            PlayerPreferences.currency = 250;
            // Clicking another ultimate and back re-shows the unlock panel, so Buy is judged
            // against the new balance of 250.
            Do($"click {Ultimates}[1]", $"click {Ultimates}[2]", "click Menu/Loadout/UltimatePanel/UnlockUltimate/Buy");

            // 250 less the price leaves 0, so this ultimate costs 250; the purchase also makes it
            // current.
            Assert.Equal((0, 2), (PlayerPreferences.currency, PlayerPreferences.currentUltimate));
            Assert.Equal(new[] { 2 }, PlayerPreferences.unlockedUltimates);
            Assert.True(Shown("Menu/Loadout/Start"));
            // The unbracketed ultimate leaves no preview image and no unlock panel.
            Do($"click {Ultimates}");
            Assert.False(Object("Menu/Loadout/UltimatePanel/UltimatePreview").GetComponent<Image>().enabled);
            Assert.False(Shown("Menu/Loadout/UltimatePanel/UnlockUltimate"));
        }

        [Fact]
        public void PassiveSkillsAreBoughtLevelByLevelAndRefundedAtOnce()
        {
            // Two Armor levels cost 50 then 100, 150 in all, leaving 350; the cost text then shows
            // the third level's price of 150.
            PlayerPreferences.currency = 500;
            Do("click Menu/Main/Skills", "click Menu/Skills/SkillGrid/PassiveSkillDisplay(Clone)[1]",
                "click Menu/Skills/Description/Upgrade/Button", "click Menu/Skills/Description/Upgrade/Button");

            Assert.Equal((350, 150), (PlayerPreferences.currency, PlayerPreferences.totalSpentOnPassiveSkills));
            Assert.Equal(2, PlayerPreferences.passiveSkillLevels["Armor"]);
            Assert.Equal("150", Text("Menu/Skills/Description/Upgrade/costText"));
            Assert.True(Shown("Menu/Skills/SkillGrid/PassiveSkillDisplay(Clone)[1]/levelDisplayPoolParent/LevelDisplay(Clone)[1]/unlockImage"));
            // With these assets the grid has no display at index 3.
            Assert.False(Shown("Menu/Skills/SkillGrid/PassiveSkillDisplay(Clone)[3]"));

            // Refund returns the whole spent total at once and sets the level back to 0, so the
            // cost shows the first level's 50 again.
            Do("click Menu/Skills/Refund");

            Assert.Equal((500, 0), (PlayerPreferences.currency, PlayerPreferences.totalSpentOnPassiveSkills));
            Assert.Equal(0, PlayerPreferences.passiveSkillLevels["Armor"]);
            Assert.Equal("50", Text("Menu/Skills/Description/Upgrade/costText"));
            Assert.False(Shown("Menu/Skills/SkillGrid/PassiveSkillDisplay(Clone)[1]/levelDisplayPoolParent/LevelDisplay(Clone)/unlockImage"));

            // With no skill unlocked the screen opens on an empty grid.
            var skills = Resources.Load<PassiveSkillHolder>("Skills").passiveSkills;
            // The skill assets outlive the test, so their unlock flags are saved here and restored
            // in finally; without that, later tests would open an empty grid.
            var unlocked = skills.Select(s => s.isUnlocked).ToList();
            try
            {
                skills.ForEach(s => s.isUnlocked = false);
                // The menu is reloaded so the skills screen is built from the cleared flags.
                LoadMenu();
                Do("click Menu/Main/Skills");
                Assert.True(Shown("Menu/Skills") && !Shown("Menu/Skills/SkillGrid/PassiveSkillDisplay(Clone)"));
            }
            finally
            {
                for (int i = 0; i < skills.Count; i++) skills[i].isUnlocked = unlocked[i];
            }
        }

        [Fact]
        public void ASkillAtItsHighestLevelOrBeyondTheBalanceCannotBeBought()
        {
            // The screen opens on the ability-slot skill; its two levels use all 600.
            PlayerPreferences.currency = 600;
            Do("click Menu/Main/Skills", "click Menu/Skills/Description/Upgrade/Button", "click Menu/Skills/Description/Upgrade/Button");

            Assert.Equal((2, 0), (PlayerPreferences.skillLevelAbilitySlots, PlayerPreferences.currency));
            // At the highest level maxText replaces the cost and the button is disabled, so
            // selection moves to Refund.
            Assert.True(Shown("Menu/Skills/Description/Upgrade/maxText"));
            Assert.False(Object("Menu/Skills/Description/Upgrade/costText").GetComponent<TMP_Text>().enabled);
            Assert.False(Interactable("Menu/Skills/Description/Upgrade/Button"));
            Assert.Equal("Refund", EventSystem.current.currentSelectedGameObject.name);

            // Armor's first level costs 50 but the balance is 0, so its cost is drawn in red and
            // cannot be bought.
            Do("click Menu/Skills/SkillGrid/PassiveSkillDisplay(Clone)[1]");
            Assert.False(Interactable("Menu/Skills/Description/Upgrade/Button"));
            Assert.Equal(Color.red, Object("Menu/Skills/Description/Upgrade/costText").GetComponent<TMP_Text>().color);
        }

        [Fact]
        public void ResearchIsAcceptedWorkedOnInTheGameAndSubmittedForItsAgent()
        {
            // Fresh preferences keep research locked; the reload shows the menu with the flag set.
            PlayerPreferences.isResearchUnlocked = true;
            LoadMenu();
            // The tutorial shows on this first visit; after the game it is asserted hidden.
            Do("click Menu/Main/Research", "click Menu/Research/Tutorial/Dismiss", "click Menu/Research/Tabs/Missions");
            Assert.Equal("Reconnaissance", Text("Menu/Research/List/AssignmentButton(Clone)/titleText"));
            Assert.Equal("Deep dive", Text("Menu/Research/List/AssignmentButton(Clone)[1]/titleText"));
            Assert.False(Shown("Menu/Research/List/AssignmentButton(Clone)[2]"));
            // Accepting the second Combat assignment records its id in activeAssignments.
            Do("click Menu/Research/Tabs/Combat", "click Menu/Research/List/AssignmentButton(Clone)[1]", "click Menu/Research/Lab/acceptButton",
                "click Menu/Research/Back");
            Assert.False(Shown("Menu/Research"));
            Assert.Equal(new[] { "HeavyOrdnance" }, PlayerPreferences.activeAssignments);

            Play();
            // The raised kill event counts toward the objective, so 10 kills fill 10/10.
            Do("raise kill 10");
            Assert.Equal("10/10", Text("Canvas/Game/Hud/Assignments/Assignment0/Objective0/objectiveStatusText"));
            // Leaving through the pause menu loads the menu scene, which the wait lets finish
            // before Research is clicked.
            Do("click Canvas/Game/Hud/Pause", "click Canvas/Game/PauseMenu/Menu", "wait 0.5", "click Menu/Main/Research");
            Assert.False(Shown("Menu/Research/Tutorial"));
            // Submitting the finished assignment records it, unlocks agent 2 and empties its slot.
            Do("click Menu/Research/Active0/Content/submitButton");

            Assert.Equal(new[] { "HeavyOrdnance" }, PlayerPreferences.submittedAssignments);
            Assert.Contains(2, PlayerPreferences.unlockedAgents);
            Assert.True(Shown("Menu/Research/Active0/Empty"));

            // With none left the game hides the assignments, and shows one that starts.
            Do("click Menu/Research/Back");
            // With no active assignment the HUD hides the list; one accepted through the holder
            // mid-game appears after a short wait with its count at 0/25.
            Play();
            Assert.Equal(("Game", false), (Scene, Shown("Canvas/Game/Hud/Assignments")));
            Resources.Load<AssignmentHolder>("Research").AcceptAssignment(Resources.Load<Assignment>("FieldTest"));
            Do("wait 0.2");
            Assert.Equal("0/25", Text("Canvas/Game/Hud/Assignments/Assignment0/Objective0/objectiveStatusText"));
        }

        [Fact]
        public void OptionsSetTheVolumeTheLanguageAndFullscreen()
        {
            Do("click Menu/Main/Options");
            // Fresh preferences start the effects volume at 0.25.
            Assert.Equal(0.25f, PlayerPreferences.sfxVolume);
            Do("slide Menu/Options/Audio/sliderSfx 0.8", "toggle Menu/Options/Fullscreen on", "pick Menu/Options/Language/dropdown 1",
                "click Menu/Options/Back", "click Menu/Main/Play");

            // The host prints each device effect with a bracketed tag, and Do collects those lines
            // in output.
            Assert.Contains("[sound] toggle at volume 0.8", output.ToString());
            Assert.Contains("[screen] fullscreen on", output.ToString());
            Assert.Equal((0.8f, true, 1), (PlayerPreferences.sfxVolume, PlayerPreferences.fullscreen, PlayerPreferences.language));
            // Language 1 switches the mission texts to German.
            Assert.Equal("Haltet die Brücken", Text("Menu/Missions/Selection/missionTarget"));
            Assert.Equal("Zeitlimit 180 s", Text("Menu/Missions/Selection/Time"));

            Do("click Menu/Missions/Back", "click Menu/Main/Options", "click Menu/Options/Privacy", "click Menu/Options/Back", "click Menu/Main/Exit");
            Assert.Contains("[url] https://pellevia.example/privacypolicy", output.ToString());
            Assert.Contains("[quit]", output.ToString());
            // The save file on disk carries the new volume.
            Assert.Contains("\"sfxVolume\": 0.8", File.ReadAllText(PlayerPreferences.SaveFilePath));
        }

        [Fact]
        public void TheSaveIsExportedResetAndImportedAndAnIOErrorIsShown()
        {
            // The export folder lies inside the test's own data folder, which TestState deletes on
            // dispose.
            string folder = Path.Combine(Application.persistentDataPath, "export");
            Directory.CreateDirectory(folder);
            PlayerPreferences.currency = 70;
            // Export takes the folder with backslashes, Import with slashes; both reach the same
            // folder. Reset reloads the menu with cleared preferences, so currency is 0.
            Do("click Menu/Main/Options", $"type Menu/Options/SaveFiles/folderPathInputField {folder.Replace('/', '\\')}",
                "click Menu/Options/SaveFiles/Export", "click Menu/Options/SaveFiles/Reset", "wait 0.5");
            Assert.True(File.Exists(Path.Combine(folder, "savefile1.sav")));
            Assert.Equal((0, "1.0.0"), (PlayerPreferences.currency, PlayerPreferences.lastPlayedVersion));

            Do("click Menu/Main/Options", $"type Menu/Options/SaveFiles/folderPathInputField {folder}", "click Menu/Options/SaveFiles/Import");
            Assert.Equal(70, PlayerPreferences.currency);
            Assert.False(Shown("Menu/Options/SaveFiles/ErrorOverlay"));

            // Naming a file that was never exported makes Import fail; the overlay names it with
            // its .sav extension.
            Do("type Menu/Options/SaveFiles/fileNameInputField missing", "click Menu/Options/SaveFiles/Import");
            Assert.True(Shown("Menu/Options/SaveFiles/ErrorOverlay"));
            Assert.Contains("missing.sav", Text("Menu/Options/SaveFiles/ErrorOverlay/Message"));
            Do("click Menu/Options/SaveFiles/ErrorOverlay/Close");
            Assert.False(Shown("Menu/Options/SaveFiles/ErrorOverlay"));
        }

        [Fact]
        public void TheGridIsWalkedByRowsAndBackLeavesAPanel()
        {
            // Collects the lines the host prints on each selection change, trimming the carriage
            // return.
            string[] Selected() => output.ToString().Split('\n').Where(l => l.StartsWith("selected")).Select(l => l.TrimEnd()).ToArray();

            // Rows hold five displays: right from 3 reaches 4, down reaches 9, down from the last
            // row leaves for Next, and up returns to 9.
            Do("click Menu/Main/Play", "click Menu/Missions/Next", $"select {Agents}[3]", "move right", "move down", "move down", "move up");
            Assert.Equal(new[] { $"selected {Agents}[4]", $"selected {Agents}[9]", "selected Menu/Loadout/AgentPanel/Next", $"selected {Agents}[9]" },
                Selected());

            // A hidden display before the others leaves the grid to those shown.
            Object(Agents).SetActive(false);
            Object("Menu/Loadout/AgentPanel/AgentGrid").GetComponent<GridSelection>().Refresh();
            output.GetStringBuilder().Clear();
            Do("wait 0.1", $"select {Agents}[1]", "move right", "move down");
            Assert.Equal(new[] { $"selected {Agents}[2]", $"selected {Agents}[7]" }, Selected());

            // Back leaves the loadout for missions, and a second back reaches the main menu.
            Do("back");
            Assert.True(Shown("Menu/Missions"));
            // The hint stays hidden 0.2 s after hovering, shows by 0.7 s and hides on leave;
            // hovering also sets the hand cursor.
            Do("back", "hover Menu/Main/Play", "wait 0.2");
            Assert.False(Shown("Menu/Main/Play/Hint"));
            Do("wait 0.5");
            Assert.True(Shown("Menu/Main/Play/Hint"));
            Do("leave Menu/Main/Play");
            Assert.False(Shown("Menu/Main/Play/Hint"));
            Assert.Contains("[cursor] HandCursor", output.ToString());

            Do("click Menu/Main/Credits");
            float start = Object("Menu/Credits/Scroller").transform.localPosition.y;
            Do("wait 1");
            // In one second the credits scroll between 3 and 3.5 units.
            Assert.InRange(Object("Menu/Credits/Scroller").transform.localPosition.y - start, 3f, 3.5f);
        }
    }
}
