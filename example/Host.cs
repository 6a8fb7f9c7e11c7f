using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Core.Loading;
using Core.Messaging;
using GameState;
using Missions.CriticalTasks;
using Pawn;
using Pawn.Effects.Abilities;
using Pawn.Player;
using Pawn.Ultimates;
using TMPro;
using Tracking;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Unity's part: starts the first scene, runs frames and turns each command line into the input or game
    /// event it stands for. The game's running simulation is not here, so its events are raised by hand.
    /// </summary>
    public sealed class Host
    {
        /// <summary>
        /// One simulated step. Wait and the tenth of a second after each command are counted in
        /// these steps, so 0.1 s is two frames.
        /// </summary>
        public const float FrameTime = 0.05f;

        private readonly TextWriter output;
        private string scene = "";
        private int level = 1;

        public Host(string saveFolder, TextWriter output, int seed = 1)
        {
            this.output = output;
            // Made absolute here, so the save location does not depend on the working directory at
            // a later point.
            Application.persistentDataPath = Path.GetFullPath(saveFolder);
            // The seed makes UnityEngine.Random repeat the same sequence from run to run.
            UnityEngine.Random.InitState(seed);
            Scenes.Register();
            SceneManager.LoadSceneAsync("Boot");
            // Boot gets at most 100 frames (5 s) to hand over to Menu. If it never does,
            // construction still returns, and the scene stays wherever it got to.
            for (int i = 0; i < 100 && scene != "Menu"; i++) Frame();
        }

        public bool Quit => Engine.QuitRequested;

        public void Frame()
        {
            Engine.Step(FrameTime);
            string active = SceneManager.GetActiveScene().name;
            // A scene is reported only when the active scene changes, and only once, as "[scene]
            // Name".
            if (active == scene) return;
            scene = active;
            // The level counter starts again with each scene, so the first "raise levelup" after a
            // scene change sends 2.
            level = 1;
            output.WriteLine($"[scene] {scene}");
        }

        public void Wait(float seconds)
        {
            // Starting half a frame in rounds to the nearest whole frame and keeps float drift
            // from adding one. For 0.1 s, frames run at t = 0.025 and 0.075, and the loop stops at
            // 0.125. Zero or negative runs no frames.
            for (float t = FrameTime / 2; t < seconds; t += FrameTime) Frame();
        }

        /// <summary>Carries out one command, then lets a tenth of a second pass, as between a player's inputs.</summary>
        public void Run(string line)
        {
            // An empty or blank line leaves no words, so the switch sees null and reports an
            // unknown command.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string Arg(int i) => words.Length > i ? words[i] : "";
            // Invariant culture makes "0.5" parse the same under every machine locale. A word that
            // is not a number throws.
            float Number(int i, float fallback = 0) => words.Length > i ? float.Parse(words[i], CultureInfo.InvariantCulture) : fallback;
            // Every command's second word is looked up as a path, even where it is a number or an
            // event name. Those commands simply ignore the result.
            GameObject target = words.Length > 1 ? Find(words[1]) : null;
            switch (words.FirstOrDefault())
            {
                case "click": Send<IPointerClickHandler>(target, words[1], h => h.OnPointerClick(Pointer)); break;
                case "toggle":
                    // Clicks only when the toggle's state differs from the one asked for, and any
                    // word other than "on" means off. With no Toggle on the object, the comparison
                    // is null against a bool, so the click is sent anyway.
                    if (target?.GetComponent<Toggle>()?.isOn != (Arg(2) == "on")) Send<IPointerClickHandler>(target, words[1], h => h.OnPointerClick(Pointer));
                    break;
                case "slide": Use<Slider>(target, words[1], s => s.value = Number(2)); break;
                case "pick": Use<TMP_Dropdown>(target, words[1], d => d.value = (int)Number(2)); break;
                case "type": Use<TMP_InputField>(target, words[1], f => f.text = string.Join(' ', words.Skip(2))); break;
                case "select": Use<Selectable>(target, words[1], s => s.Select()); break;
                case "hover": Send<IPointerEnterHandler>(target, words[1], h => h.OnPointerEnter(Pointer)); break;
                case "leave": Send<IPointerExitHandler>(target, words[1], h => h.OnPointerExit(Pointer)); break;
                case "move": Move(Arg(1)); break;
                case "back": Input.PressButton("Back"); break;
                case "wait": Wait(Number(1)); break;
                // Without a path, null is passed on and reported as a missing object.
                case "show": Show(target, words.Length > 1 ? words[1] : null); break;
                case "prefs":
                    // Prints each public static field of PlayerPreferences on its own line, as its
                    // JSON value.
                    foreach (var f in typeof(PlayerPreferences).GetFields(BindingFlags.Public | BindingFlags.Static))
                        output.WriteLine($"{f.Name} = {JsonSerializer.Serialize(f.GetValue(null))}");
                    break;
                case "raise": Raise(Arg(1), words); break;
                default: output.WriteLine($"unknown command: {line}"); break;
            }

            // Every command, known or not, is followed by 0.1 s of frames.
            Wait(0.1f);
        }

        /// <summary>
        /// A fresh event each time, so no pointer state carries over from one command to the next.
        /// </summary>
        private static PointerEventData Pointer => new PointerEventData(EventSystem.current);

        /// <summary>The object at the path of names from a scene root, joined by '/'; Name[2] is the third of that name.</summary>
        public static GameObject Find(string path)
        {
            GameObject found = null;
            foreach (string part in path.Split('/'))
            {
                string name = part.Split('[')[0];
                // "Name[2]" skips two same-named matches and takes the third. Without a bracket,
                // the first match is taken.
                int index = part.Contains('[') ? int.Parse(part.Split('[', ']')[1]) : 0;
                // The first part is matched among the scene roots, and each later part among the
                // children of the previous match.
                var candidates = found == null ? SceneManager.Roots : found.transform.Cast<Transform>().Select(t => t.gameObject);
                found = candidates.Where(g => g.name == name).Skip(index).FirstOrDefault();
                // Stops at the first part that has no match.
                if (found == null) return null;
            }

            return found;
        }

        private bool Usable(GameObject target, string path)
        {
            // Objects that are inactive in the hierarchy are refused as well as missing ones. Each
            // case prints its own line.
            if (target != null && target.activeInHierarchy) return true;
            output.WriteLine(target == null ? $"no object {path}" : $"not active: {path}");
            return false;
        }

        private void Send<T>(GameObject target, string path, Action<T> handler) where T : IEventSystemHandler
        {
            if (!Usable(target, path)) return;
            // A Selectable that is not interactable is only noted here; the event is still
            // delivered.
            if (target.GetComponent<Selectable>() is Selectable s && !s.interactable) output.WriteLine($"not interactable: {path}");
            ExecuteEvents.Execute(target, handler);
        }

        /// <summary>
        /// Unlike Send, nothing is applied to a component that is not interactable.
        /// </summary>
        private void Use<T>(GameObject target, string path, Action<T> use) where T : Component
        {
            if (!Usable(target, path)) return;
            var component = target.GetComponent<T>();
            if (component == null) output.WriteLine($"no {typeof(T).Name} on {path}");
            else if (component is Selectable s && !s.interactable) output.WriteLine($"not interactable: {path}");
            else use(component);
        }

        private void Move(string direction)
        {
            var selected = EventSystem.current.currentSelectedGameObject;
            // With nothing selected, the default Navigation is used. Its mode is not Explicit, so
            // the move is reported as going nowhere.
            var navigation = selected ? selected.GetComponent<Selectable>().navigation : default;
            // Any word other than up, down or left moves right.
            var next = direction switch
            {
                "up" => navigation.selectOnUp,
                "down" => navigation.selectOnDown,
                "left" => navigation.selectOnLeft,
                _ => navigation.selectOnRight
            };
            // Only explicit links are followed; automatic or other navigation modes report nothing
            // to move to.
            if (navigation.mode != Navigation.Mode.Explicit || next == null)
            {
                output.WriteLine($"nothing to move to {direction}");
                return;
            }

            next.Select();
            // Printed in Find's path form, so the output can be used again as a command argument.
            output.WriteLine($"selected {PathOf(next.transform)}");
        }

        /// <summary>The path Find takes back to the object.</summary>
        private static string PathOf(Transform t) => (t.parent ? PathOf(t.parent) + "/" : "") + Label(t.gameObject);

        private static string Label(GameObject go)
        {
            // For a root object, its siblings are the scene roots, matching how Find searches the
            // first part of a path.
            var siblings = go.transform.parent ? go.transform.parent.Cast<Transform>().Select(c => c.gameObject) : SceneManager.Roots;
            int same = siblings.Where(s => s.name == go.name).ToList().IndexOf(go);
            // The index is written only after the first same-named sibling. A lone or first "Slot"
            // stays "Slot", and the third becomes "Slot[2]", as Find reads it.
            return same > 0 ? $"{go.name}[{same}]" : go.name;
        }

        private void Show(GameObject target, string path)
        {
            if (!Usable(target, path)) return;
            Show(target, path, 0);
        }

        private void Show(GameObject go, string label, int depth)
        {
            // The search includes inactive objects, but only components on this object itself are
            // kept. Those Describe has nothing to say about are dropped.
            var parts = go.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == go).Select(Describe).Where(d => d != null);
            if (EventSystem.current && EventSystem.current.currentSelectedGameObject == go) parts = parts.Append("selected");
            // Each level indents by two spaces. TrimEnd drops the trailing space left when no part
            // was found.
            output.WriteLine($"{new string(' ', 2 * depth)}{label} {string.Join(' ', parts)}".TrimEnd());
            // A child that is switched off itself is left out, along with everything under it.
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf)
                    Show(child.gameObject, Label(child.gameObject), depth + 1);
        }

        /// <summary>
        /// The first matching arm wins. Input fields, dropdowns, toggles and sliders must stay
        /// above the general Selectable arm, and Selectable above MonoBehaviour. Text colour is
        /// printed only when it is not white. Images are shown only when they have a sprite or are
        /// partly filled.
        /// </summary>
        private static string Describe(Component c) => c switch
        {
            TMP_InputField f => $"input \"{f.text}\"",
            TMP_Dropdown d => $"dropdown {(d.options.Count > 0 ? d.options[d.value].text : "")}",
            TMP_Text t when t.enabled => $"\"{t.text}\"" + (t.color != Color.white ? $" {t.color}" : ""),
            Image i when i.enabled && (i.sprite || i.fillAmount < 1) => (i.sprite ? $"sprite {i.sprite.name}" : "") + (i.fillAmount < 1 ? $" fill {i.fillAmount:0.##}" : ""),
            Toggle t => (t.isOn ? "on" : "off") + (t.interactable ? "" : " disabled"),
            Slider s => $"slider {s.value:0.##}" + (s.interactable ? "" : " disabled"),
            Selectable s => "button" + (s.interactable ? "" : " disabled"),
            Animation a when a.playing != null => $"playing {a.playing}",
            MonoBehaviour m when m.GetType().Assembly != typeof(GameObject).Assembly => $"[{m.GetType().Name}]",
            _ => null
        };

        private void Raise(string name, string[] words)
        {
            // There is no fallback here: a missing argument throws.
            float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            // Every task event uses the first CriticalTask that Resources returns. If there is
            // none, First throws.
            CriticalTask Task() => Resources.LoadAll<CriticalTask>("").First();
            switch (name)
            {
                case "kill":
                    // The count comes from the third word and defaults to 1. Each kill is raised
                    // on both buses.
                    for (int i = 0; i < (words.Length > 2 ? Number(2) : 1); i++)
                    {
                        GameplayMessageBus.InvokeEnemyDeath();
                        TrackingMessageBus.InvokeEnemyKilled(new[] { 0 });
                    }

                    break;
                case "currency":
                    // The balance changes before the event, so a listener that reads it already
                    // sees the new amount.
                    CurrencyHelper.AddCurrency((int)Number(2));
                    GameplayMessageBus.InvokeOnGetCurrency((int)Number(2));
                    break;
                case "damage": TrackingMessageBus.InvokeDamageDealt(Number(2)); break;
                // Pre-increment, so the levels sent run 2, 3, 4 and onward within a scene.
                case "levelup": GameplayMessageBus.InvokeLevelUp(++level); break;
                case "cooldown": AbilityMessageBus.InvokeRefreshCooldown(Resources.Load<Ability>(words[2]), Number(3)); break;
                case "fire": AbilityMessageBus.InvokeAbilityFire(Resources.Load<Ability>(words[2])); break;
                case "ultcharge": UltimateMessageBus.InvokeOnUltimateRecharge(Number(2)); break;
                case "ultduration": UltimateMessageBus.InvokeOnUltimateDurationTick(Number(2)); break;
                case "ultcooldown": UltimateMessageBus.InvokeOnUltimateCooldownTick(Number(2)); break;
                case "taskwarning": CriticalTaskMessageBus.InvokeCriticalTaskWarning(Task()); break;
                case "taskstart":
                    // Each start makes a new target object at (x, 0, z) from the next two words.
                    // Earlier targets stay in the scene.
                    var target = new GameObject("TaskTarget");
                    target.transform.position = new Vector3(Number(2), 0, Number(3));
                    CriticalTaskMessageBus.InvokeCriticalTaskStart(Task(), target.transform);
                    break;
                case "taskcountdown": CriticalTaskMessageBus.InvokeCriticalTaskCountdownTick(Number(2)); break;
                case "tasksuccess": CriticalTaskMessageBus.InvokeCriticalTaskSuccess(); break;
                case "taskfailure": CriticalTaskMessageBus.InvokeCriticalTaskFailure(); break;
                case "lootbox": GameplayMessageBus.InvokeGiveLootboxToPlayer(); break;
                // Each boss arrival is given a newly made object carrying only a Pawn.
                case "boss": BossMessageBus.InvokeBossArrival(new GameObject("Boss").AddComponent<Pawn.Pawn>()); break;
                // Uses Player.player, so it needs the Game scene, which builds a Player.
                case "hit": Player.player.ReceiveDamage(new DamageData { amount = Number(2) }); break;
                default: output.WriteLine($"unknown event: {name}"); break;
            }
        }
    }
}
