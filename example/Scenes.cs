using System;
using System.Collections.Generic;
using System.Linq;
using Core.Audio;
using Core.LoadingScreen;
using GameState;
using Missions;
using Pawn;
using Pawn.Ultimates;
using Pawn.Player;
using Research;
using TMPro;
using UI;
using UI.Agents;
using UI.Buttons;
using UI.Buttons.Debug;
using UI.CriticalTasks;
using UI.PassiveSkills;
using UI.Primitives;
using UI.Research;
using UI.Ultimates;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Components;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The scenes as the editor would have saved them: the first scene with what lasts across scenes, the
    /// menu, and the game. Assets come from data/.
    /// </summary>
    internal static class Scenes
    {
        /// <summary>
        /// Host relies on these names: it loads "Boot" and runs frames until "Menu" is active.
        /// </summary>
        public static void Register()
        {
            SceneManager.AddScene("Boot", Boot);
            SceneManager.AddScene("Menu", Menu);
            SceneManager.AddScene("Game", Game);
        }

        private static void Boot()
        {
            // Everything that lasts across scenes hangs under this one root.
            var boot = Go("Boot");
            Add<EventSystem>(boot);
            Add<SceneLoader>(boot);
            Ui<AudioPlayer>("Audio", boot);
            Ui<LoadingBar>("LoadingBar", boot);
            Finish();
        }

        /// <summary>
        /// Resources.Load returns null for a missing name rather than throwing.
        /// </summary>
        private static T Load<T>(string name) where T : UnityEngine.Object => Resources.Load<T>(name);

        /// <summary>A button that hides one panel and shows another.</summary>
        private static TurnOffTurnOnButton Switch(string name, GameObject parent, GameObject off, GameObject on) =>
            Ui<TurnOffTurnOnButton>(name, parent, ("turnOffs", new[] { off }), ("turnOns", on ? new[] { on } : new GameObject[0]));

        /// <summary>A Back button that hides the panel and shows another; it sits on the panel or on the given child.</summary>
        private static void Back(GameObject panel, GameObject to, GameObject on = null) =>
            Add<ActivateOnBackShortcut>(Switch("Back", on ? on : panel, panel, to).gameObject);

        /// <summary>
        /// Every button sound uses the same clip, "click".
        /// </summary>
        private static void Sound(Component button) => Add<ButtonSound>(button.gameObject, ("audioClip", Clip("click")));

        /// <summary>An assignment's view with two objective rows; a card keeps all but its empty state in its content.</summary>
        private static T Display<T>(string name, GameObject parent, bool inGame) where T : AssignmentDisplay
        {
            // Rows hang from the display itself, except on a card, where they go under Content
            // beside the Empty object.
            var display = Ui<T>(name, parent);
            var rows = display.gameObject;
            if (display is AssignmentCard card)
            {
                rows = Go("Content", card);
                Set(card, ("cardContent", rows), ("noContent", Go("Empty", card)));
                FillUnder(card, rows);
            }

            // Exactly two rows, Objective0 and Objective1. Each row's TMP_Text is fetched from the
            // same object as its LocalizeStringEvent.
            return Set(display, ("objectiveStatusDisplays", Enumerable.Range(0, 2).Select(i =>
            {
                var row = Ui<ObjectiveStatusDisplay>("Objective" + i, rows, ("isInGame", inGame));
                var text = Ui<LocalizeStringEvent>("Text", row);
                return Set(row, ("objectiveTextStringEvent", text), ("objectiveText", text.GetComponent<TMP_Text>()));
            }).ToList()));
        }

        private static void Menu()
        {
            var menu = Go("Menu");
            var main = Go("Main", menu);
            var loadout = Go("Loadout", menu, false);
            var missions = Go("Missions", menu, false);
            var skills = Go("Skills", menu, false);
            var research = Go("Research", menu, false);
            var options = Go("Options", menu, false);
            var credits = Go("Credits", menu, false);

            Label<CurrencyVisualizer>("Currency", main);
            Label<VersionNumberDisplay>("Version", main);
            // Play leads from Main to mission selection, not straight into the loadout.
            var play = Switch("Play", main, main, missions);
            Add<ToggleSelectionGameObject>(play.gameObject);
            Add<SelectOnEnable>(play.gameObject);
            Add<ShowOtherOnHover>(play.gameObject, ("other", Go("Hint", play)));
            Add<SwapMouseCursorIconOnHover>(play.gameObject, ("cursor", Load<CursorValues>("CursorHover")), ("defaultCursor", Load<CursorValues>("CursorDefault")));
            Sound(play);
            var researchButton = Switch("Research", main, main, research);
            Add<ResearchUnlockableSelectable>(researchButton.gameObject, ("selectable", researchButton.GetComponent<Button>()));
            Ui<ResearchButtonNotification>("Notification", researchButton);
            // Top to bottom: Play, Research, Skills, Options, Credits, Exit.
            var column = new Component[] { play, researchButton, Switch("Skills", main, main, skills), Switch("Options", main, main, options),
                Switch("Credits", main, main, credits), Ui<ExitButton>("Exit", main) }.Select(c => c.GetComponent<Button>()).ToList();
            // ElementAtOrDefault gives null past either end, so the column does not wrap. Play (i
            // = 0) gets up null and down Research. Down from Exit reports nothing to move to.
            for (int i = 0; i < column.Count; i++)
                column[i].navigation = new Navigation
                    { mode = Navigation.Mode.Explicit, selectOnUp = column.ElementAtOrDefault(i - 1), selectOnDown = column.ElementAtOrDefault(i + 1) };

            var agents = Go("AgentPanel", loadout);
            var ultimates = Go("UltimatePanel", loadout, false);
            var next = Ui<AgentNextButton>("Next", agents);
            // Next carries a second TurnOffTurnOnButton that swaps the agent panel for the
            // ultimate panel.
            Add<TurnOffTurnOnButton>(next.gameObject, ("turnOffs", new[] { agents }), ("turnOns", new[] { ultimates }));
            // Explicit mode with no links, so every move from Next goes nowhere.
            next.GetComponent<Button>().navigation = new Navigation { mode = Navigation.Mode.Explicit };
            var agentDisplay = Prefab<AgentDisplay>("AgentDisplay");
            Add<SelectOtherOnClick>(agentDisplay.gameObject);
            var agentGrid = Go("AgentGrid", agents);
            ((RectTransform)agentGrid.transform).sizeDelta = new Vector2(500, 200);
            Add<GridLayoutGroup>(agentGrid);
            // Clicking in the agent grid, or moving down from it, is pointed at Next.
            Add<GridSelection>(agentGrid, ("selectOnClick", new Selectable[] { next.GetComponent<Button>() }), ("selectOnDown", next.GetComponent<Button>()));
            Ui<AgentSelection>("Agents", agents, ("displayPrefab", agentDisplay), ("poolParent", agentGrid.transform));
            Ui<AgentDescriptionDisplay>("Description", agents);
            var unlockAgent = Ui<BuyButton>("UnlockAgent", agents);
            Ui<UnlockAgentButton>("Buy", unlockAgent);
            var stats = Ui<AgentStatDisplayGroup>("Stats", agents, ("buyButton", unlockAgent));
            Set(stats, ("healthText", Text("Health", stats, "UI", "Health")), ("speedText", Text("Speed", stats, "UI", "Speed")));
            Ui<AgentTurntablePreview>("Preview", agents);
            var ultimateList = Go("UltimateList", ultimates);
            Ui<UltimateSelection>("Ultimates", ultimates, ("displayPrefab", Prefab<UltimateDisplay>("UltimateDisplay")), ("poolParent", ultimateList.transform));
            var unlockUltimate = Ui<UltimateBuyButton>("UnlockUltimate", ultimates);
            Ui<UnlockUltimateButton>("Buy", unlockUltimate);
            var preview = Go("UltimatePreview", ultimates);
            preview.AddComponent<Image>();
            Add<UltimatePreviewIcon>(preview);
            // The ultimate panel's Back returns to the agent panel.
            Back(ultimates, agents);
            var start = Ui<PlayButton>("Start", loadout);
            Add<TurnOnIfAgentAndUltiValid>(start.gameObject);
            Sound(start);
            // The loadout's own Back sits on the agent panel, so Menu/Loadout/AgentPanel/Back
            // leaves the loadout for missions.
            Back(loadout, missions, agents);

            var selection = Ui<MissionSelection>("Selection", missions);
            var modes = Go("GameModes", selection);
            Add<ToggleSound>(Ui<ToggleHordeMode>("Horde", modes).gameObject, ("audioClip", Clip("toggle")));
            Add<ToggleSound>(Ui<ToggleNightMode>("Night", modes).gameObject, ("audioClip", Clip("toggle")));
            Add<ToggleSound>(Ui<ToggleEliteMode>("Elite", modes).gameObject, ("audioClip", Clip("toggle")));
            var modesTutorial = Go("GamemodesTutorial", selection);
            // Dismiss hides the tutorial panel it sits in.
            Add<TurnOffTurnOnButton>(Ui<GamemodesDismissTutorialButton>("Dismiss", modesTutorial).gameObject, ("turnOffs", new[] { modesTutorial }));
            Set(selection, ("missionTime", Text("Time", selection, "UI", "MissionTime")), ("gamemodesPanel", modes), ("gamemodesTutorial", modesTutorial));
            var map = Go("Map", missions);
            foreach (var mission in Load<MissionHolder>("Missions").missions) Off(Ui<MissionButton>(mission.name, map, ("mission", mission)), "selectedImage");
            foreach (var location in Resources.LoadAll<SideMissionLocation>(""))
                Off(Ui<SideMissionButton>(location.name, map, ("location", location)), "selectedImage");
            var briefing = Ui<BriefingPanel>("Briefing", missions);
            // Field names are built from the mode word, for example "hordeModePanel" and
            // "hordeModeTextFlavor", so these words must keep matching BriefingPanel's fields.
            foreach (var mode in new[] { "horde", "night", "elite" })
            {
                var modePanel = Go(mode + "ModePanel", briefing);
                Set(briefing, (mode + "ModePanel", modePanel), (mode + "ModeText", Ui<LocalizeStringEvent>(mode + "ModeText", modePanel)),
                    (mode + "ModeTextFlavor", Ui<LocalizeStringEvent>(mode + "ModeTextFlavor", modePanel)));
            }

            Switch("Next", missions, missions, loadout);
            Back(missions, main);

            // The skill tile comes from the click prefab. The skill display is added to the same
            // object, and a click selects it.
            var tile = Prefab<SelectOtherOnClick>("PassiveSkillDisplay");
            var skillDisplay = Add<PassiveSkillDisplay>(tile.gameObject, ("levelDisplayPrefab", Prefab<LevelDisplay>("LevelDisplay")));
            OnClick(tile, skillDisplay.Select);
            var refund = Ui<RefundSkillButton>("Refund", skills);
            var skillGrid = Go("SkillGrid", skills);
            // The screen refunds before the description repaints.
            Ui<PassiveSkillScreen>("Screen", skills, ("displayPrefab", skillDisplay), ("poolParent", skillGrid.transform));
            var description = Ui<PassiveSkillDescription>("Description", skills);
            var upgrade = Ui<BuyButton>("Upgrade", description);
            // When the upgrade button goes off, selection moves to Refund.
            Add<SelectOtherOnDisable>(Ui<Button>("Button", upgrade).gameObject, ("other", refund.GetComponent<Button>()));
            Set(description, ("upgradeButton", upgrade));
            Add<GridLayoutCellSizeHelper>(skillGrid);
            Add<GridSelection>(skillGrid, ("selectOnClick", new Selectable[] { upgrade.GetComponentInChildren<Button>(true) }));
            Back(skills, main);

            var assignmentButton = Prefab<AssignmentButton>("AssignmentButton");
            // Two progress segments, one for each objective row a display has.
            Set(assignmentButton, ("objectiveProgressBarSegments", Enumerable.Range(0, 2).Select(i => Ui<Image>("Segment" + i, assignmentButton)).ToList()));
            Off(assignmentButton, "highlightIndicator");
            var list = Go("List", research);
            var tabs = Go("Tabs", research);
            // One tab per category, named after it. Only the Everything tab leaves tabText and
            // highlightIndicator out of Off.
            foreach (Assignment.AssignmentCategory category in Enum.GetValues(typeof(Assignment.AssignmentCategory)))
            {
                var tab = Ui<AssignmentCategoryTabButton>(category.ToString(), tabs, ("assignmentCategory", category));
                if (category != Assignment.AssignmentCategory.Everything) Off(tab, "tabText", "highlightIndicator");
            }

            var researchTutorial = Go("Tutorial", research);
            Add<TurnOffTurnOnButton>(Ui<ResearchDismissTutorialButton>("Dismiss", researchTutorial).gameObject, ("turnOffs", new[] { researchTutorial }));
            // Three active cards plus the preview card. All are built as cards, not as in-game
            // displays.
            var cards = Enumerable.Range(0, 3).Select(i => Display<AssignmentCard>("Active" + i, research, false)).ToList();
            var previewCard = Display<AssignmentCard>("Preview", research, false);
            LeaveEmpty(previewCard, "submitButton", "dismissButton");
            Ui<ResearchLab>("Lab", research, ("activeAssignmentCards", cards), ("previewPanelAssignmentCard", previewCard),
                ("assignmentButtonPrefab", assignmentButton), ("cardPoolParent", list.transform), ("tutorialPanel", researchTutorial));
            Back(research, main);

            // The sound settings take their defaults when the menu opens, before the options are shown.
            FillUnder(Add<AudioOptions>(menu), Go("Audio", options));
            Ui<LanguageOptionsDropdown>("Language", options);
            Add<ToggleSound>(Ui<ToggleFullscreen>("Fullscreen", options).gameObject, ("audioClip", Clip("toggle")));
            var saves = Ui<SaveFileMenu>("SaveFiles", options);
            var errorOverlay = Go("ErrorOverlay", saves, false);
            // With no panel to turn on, Close only hides the overlay.
            Switch("Close", errorOverlay, errorOverlay, null);
            Set(saves, ("errorOverlay", errorOverlay), ("errorMessage", Ui<TMP_Text>("Message", errorOverlay)));
            OnClick(Ui<Button>("Import", saves), saves.ImportSaveFile);
            OnClick(Ui<Button>("Export", saves), saves.ExportSaveFile);
            OnClick(Ui<Button>("Reset", saves), saves.ResetSavestate);
            Ui<TermsOfServiceButton>("Privacy", options);
            Add<ButtonColorSwapper>(Ui<AcceptTosButton>("AcceptTerms", options).gameObject);
            Back(options, main);

            Add<CreditsScroller>(Text("Scroller", credits.transform, "UI", "Credits").gameObject);
            Back(credits, main);
            Finish();
        }

        /// <summary>The type label of a draft entry is one text, coloured by the entry.</summary>
        private static AbilityDraftEntry DraftEntry()
        {
            var entry = Prefab<AbilityDraftEntry>("AbilityDraftEntry");
            var typeText = Text("typeText", entry, "UI", "Weapon");
            return Set(entry, ("typeText", typeText), ("typeTextMesh", typeText.GetComponent<TMP_Text>()));
        }

        private static void Game()
        {
            // The cast only settles which overload null goes to. Player, camera and timer are
            // scene roots outside the canvas.
            Ui<Player>("Player", (GameObject)null);
            Ui<Camera>("Main Camera", (GameObject)null).transform.position = new Vector3(0, 40, 0);
            Ui<GameTimer>("GameTimer", (GameObject)null);
            var canvas = Go("Canvas");
            var game = Go("Game", canvas);
            var hud = Go("Hud", game);
            Label<GameTimeVisualizer>("Time", Go("Timer", hud));
            Label<EnemyKillVisualizer>("Kills", hud);
            Label<CurrencyVisualizer>("Currency", hud, ("startAtZero", true));
            var level = Ui<LevelVisualizer>("Level", hud);
            Set(level, ("text", Text("Text", level, "UI", "Level")));
            Label<FPSVisualizer>("Fps", hud);
            var slots = Go("Slots", hud);
            var weapons = Go("Weapons", slots);
            var modules = Go("Modules", slots);
            // Six slots in each row, twelve in all, for example
            // Canvas/Game/Hud/Slots/Modules/Slot5.
            foreach (var row in new[] { weapons, modules })
            for (int i = 0; i < 6; i++)
                Off(Ui<GameSlotDisplay>("Slot" + i, row), "augmented", "lockedIcon", "highlightEmpty", "highlightUsed");
            Add<GameSlotDisplayController>(slots, ("weaponSlotParent", weapons.transform), ("boosterSlotParent", modules.transform));
            Add<ScaleWithGearSlots>(slots, ("rectTransform", slots.transform));
            Ui<UltimateFillVisualizer>("Ultimate", hud);
            var assignments = Ui<ActiveAssignmentsDisplay>("Assignments", hud);
            // Three in-game assignment displays, as many as the active research cards in the menu.
            Set(assignments, ("assignmentDisplays", Enumerable.Range(0, 3).Select(i => Display<AssignmentDisplay>("Assignment" + i, assignments.gameObject, true)).ToList()));
            Ui<CriticalTaskDirectionalIndicator>("TaskIndicator", hud);
            var status = Ui<CriticalTaskStatusDisplay>("TaskStatus", hud);
            Label<CriticalTaskCountdownVisualizer>("Countdown", status.gameObject);
            // The sequencer is handed its warning, dialog and status parts, which are built beside
            // it in the HUD.
            Off(Ui<CriticalTaskUISequencer>("TaskSequencer", hud, ("warning", Ui<CriticalTaskWarning>("TaskWarning", hud)),
                ("dialogBox", Ui<CriticalTaskDialogBox>("TaskDialog", hud)), ("statusDisplay", status)), "warning", "dialogBox", "statusDisplay");
            Ui<BossArrivalWarning>("BossWarning", hud);
            var pause = Ui<PauseButton>("Pause", hud);
            Add<PauseButtonSpriteSwapper>(pause.gameObject);
            Ui<DamageButton>("DebugDamage", hud);
            Ui<DraftButton>("DebugDraft", hud);

            var draft = Go("Draft", game, false);
            Add<StopTimeWhenOn>(draft);
            // RepairKit is the only fallback ability.
            var abilityDraft = Add<AbilityDraft>(draft, ("fallbackAbilities", new List<Pawn.Effects.Abilities.Ability> { Load<Pawn.Effects.Abilities.Ability>("RepairKit") }),
                ("abilityDraftEntryPrefab", DraftEntry()),
                ("augmentationDraftEntryPrefab", Prefab<AugmentationDraftEntry>("AugmentationDraftEntry")),
                ("augmentationDraftSeparator", Prefab<Image>("Separator")), ("poolParent", Go("Entries", draft).transform));
            var reroll = Ui<RerollButton>("Reroll", draft, ("abilityDraft", abilityDraft));
            Set(reroll, ("text", Text("Text", reroll, "UI", "RedraftsLeft")));
            // The reroll button and the draft refer to each other, so the draft's field is set
            // once the button exists.
            Set(abilityDraft, ("rerollButton", reroll));

            var pauseMenu = Go("PauseMenu", game, false);
            Ui<PauseButton>("Resume", pauseMenu);
            Ui<TutorialButton>("Tutorial", pauseMenu);
            Ui<MenuButton>("Menu", pauseMenu);
            Ui<EndGameButton>("EndGame", pauseMenu);
            Ui<AudioOptions>("Audio", pauseMenu);
            var revive = Go("ReviveMenu", game, false);
            // Both revive-menu buttons hide the menu and turn nothing on.
            var reviveButton = Switch("Revive", revive, revive, null);
            Set(Add<ReviveButton>(reviveButton.gameObject), ("text", Text("Text", reviveButton, "UI", "RevivesLeft")));
            Add<EndGameButton>(Switch("GiveUp", revive, revive, null).gameObject);
            var tutorial = Go("TutorialPanel", game, false);
            Add<ForcePauseWhileEnabled>(tutorial);
            Add<TutorialContinueButton>(Switch("Continue", tutorial, tutorial, null).gameObject);

            var overlay = Go("Overlay", canvas);
            overlay.AddComponent<Image>();
            Add<FadeOutOnGameOver>(overlay);

            // The lootbox has five reward displays.
            var lootbox = Ui<CriticalTaskLootbox>("Lootbox", canvas);
            var popup = Go("Popup", lootbox);
            FillUnder(lootbox, popup);
            Add<StopTimeWhenOn>(popup);
            var rewards = Go("Rewards", popup);
            var open = Ui<Button>("Open", popup);
            var claim = Ui<Button>("Claim", popup);
            OnClick(open, lootbox.OpenChest);
            OnClick(claim, lootbox.ClaimReward);
            Set(lootbox, ("popupParent", popup), ("openButton", open.gameObject), ("claimButton", claim.gameObject), ("rewardDisplayParent", rewards),
                ("rewardDisplays", Enumerable.Range(0, 5).Select(i => Ui<LootboxRewardDisplay>("Reward" + i, rewards)).ToArray()));

            var result = Go("Result", canvas);
            var panel = Go("Panel", result, false);
            var tryAgain = Ui<PlayButton>("TryAgain", panel);
            Ui<MenuButton>("Menu", panel);
            var skills = Go("Skills", panel);
            // Both slot controllers must be on Result before ResultScreen is added, because its
            // fields are filled by GetComponent on that same object.
            Add<SkillsSlotDisplayController>(result, ("slotParent", skills.transform), ("skillsParent", skills),
                ("slotDisplayPrefab", Prefab<SlotDisplay>("SlotDisplay")));
            var loadout = Go("Loadout", panel);
            Add<AbilitiesSlotDisplayController>(result,
                ("weaponSlots", Enumerable.Range(0, 6).Select(i => Ui<SlotDisplay>("Weapon" + i, loadout)).ToList()),
                ("moduleSlots", Enumerable.Range(0, 6).Select(i => Ui<SlotDisplay>("Module" + i, loadout)).ToList()));
            var resultScreen = Add<ResultScreen>(result, ("tryAgainButton", tryAgain.gameObject),
                ("skillsSlotDisplayController", result.GetComponent<SkillsSlotDisplayController>()),
                ("abilitiesSlotDisplayController", result.GetComponent<AbilitiesSlotDisplayController>()));
            FillUnder(resultScreen, panel);
            Off(resultScreen, "unlockedMissionNotification", "unlockedResearchNotificationPopup", "unlockedResearchNotification");
            // The controller's resultScreen is the Panel object, not the ResultScreen component.
            Add<GameCanvasController>(game, ("gameCanvas", game), ("resultScreen", panel), ("draftCanvas", draft), ("pauseMenu", pauseMenu),
                ("reviveMenu", revive), ("tutorialPanel", tutorial));
            Finish();
        }
    }
}
