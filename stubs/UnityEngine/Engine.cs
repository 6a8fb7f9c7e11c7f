// Stand-in for the Unity player loop and its services (Time, Random, Input, Application, Screen, Cursor,
// Camera, Debug, coroutines), written for this project. Engine.Step is the frame driver the host calls.
// What a device would do (a sound, a URL, the cursor, fullscreen, quitting) is printed as one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The frame driver: the host calls Step once a frame.</summary>
    public static class Engine
    {
        public static int frameCount { get; private set; }

        /// <summary>
        /// False between frames: what the host does there belongs to the next frame, as Unity handles input
        /// in an Update.
        /// </summary>
        internal static bool InFrame { get; private set; }

        /// <summary>Set once Application.Quit has run; the host stops then.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// One frame: scene loading, Start, Update, coroutines, tweens, then LateUpdate (where layout runs).
        /// </summary>
        public static void Step(float deltaTime)
        {
            frameCount++;
            InFrame = true;
            Time.Advance(deltaTime);
            SceneManager.Advance();
            var behaviours = Behaviours();
            foreach (var b in behaviours.Where(b => b.live && !b.started))
            {
                b.started = true;
                Lifecycle.Send(b, "Start");
            }

            // Those enabled during this Update are updated from the next frame on.
            foreach (var b in behaviours.Where(b => b.live && b.started).ToList())
                if (b.live)
                    Lifecycle.Send(b, "Update");
            foreach (var b in behaviours)
            foreach (var c in b.coroutines.ToArray())
                if (b.coroutines.Contains(c) && c.Ready) c.Step(b);
            DG.Tweening.Tween.UpdateAll();
            foreach (var b in behaviours.Where(b => b.live)) Lifecycle.Send(b, "LateUpdate");
            Input.pressed.Clear();
            InFrame = false;
        }

        internal static List<MonoBehaviour> Behaviours() =>
            SceneManager.Roots.SelectMany(r => r.Tree()).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
    }

    public static class Time
    {
        private static float scale = 1;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }

        public static float timeScale { get => scale; set => scale = value; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * scale;
            time += deltaTime;
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static float value => (float)random.NextDouble();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

        /// <summary>The maximum is excluded, as in Unity.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public static class Input
    {
        internal static readonly HashSet<string> pressed = new HashSet<string>();

        /// <summary>True in the frame after the host pressed the button.</summary>
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);

        /// <summary>The host presses a virtual button for the next frame.</summary>
        public static void PressButton(string buttonName) => pressed.Add(buttonName);
    }

    public static class Application
    {
        public static string version => "1.0.0";

        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "saves");

        /// <summary>Where the game's assets are read from.</summary>
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "data");

        public static void OpenURL(string url) => Console.WriteLine($"[url] {url}");

        public static void Quit()
        {
            foreach (var b in Engine.Behaviours().Where(b => b.live)) Lifecycle.Send(b, "OnApplicationQuit");
            Console.WriteLine("[quit]");
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        private static bool full = true;
        public static int width => 1920;
        public static int height => 1080;

        public static bool fullScreen
        {
            get => full;
            set
            {
                full = value;
                Console.WriteLine($"[screen] fullscreen {(value ? "on" : "off")}");
            }
        }
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) =>
            Console.WriteLine($"[cursor] {(texture ? texture.name : "system")}");
    }

    /// <summary>An orthographic camera looking straight down on the ground plane (x and z).</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 30;

        public static Camera main => SceneManager.Roots.SelectMany(r => r.Tree()).Where(g => g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position;
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.z - c.z) / (2 * orthographicSize) + 0.5f, c.y - p.y);
        }

        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.Error.WriteLine($"warning: {message}");
        public static void LogError(object message) => Console.Error.WriteLine($"error: {message}");

        public static void LogException(Exception exception) =>
            Console.Error.WriteLine($"error: {exception.GetType().Name}: {exception.Message}\n{exception.StackTrace?.Split('\n').FirstOrDefault()}");
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
    }

    /// <summary>A running coroutine: null waits a frame, the two WaitForSeconds wait scaled or real time.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly IEnumerator routine;
        private int frame;
        private float until;
        private bool realtime;

        internal Coroutine(IEnumerator routine) => this.routine = routine;

        internal bool Ready => realtime ? Time.unscaledTime >= until : until > 0 ? Time.time >= until : Engine.frameCount > frame;

        internal void Step(MonoBehaviour owner)
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }

            if (!more)
            {
                owner.coroutines.Remove(this);
                return;
            }

            // Started between frames, it waits out the next frame and its layout pass.
            frame = Engine.frameCount + (Engine.InFrame ? 0 : 1);
            realtime = routine.Current is WaitForSecondsRealtime;
            until = routine.Current switch
            {
                WaitForSeconds w => Time.time + w.seconds,
                WaitForSecondsRealtime r => Time.unscaledTime + r.seconds,
                _ => 0
            };
        }
    }
}
