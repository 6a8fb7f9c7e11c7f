// Stand-in for UnityEngine.SceneManagement, written for this project. A scene is code the host registers by
// name (AddScene) that creates the scene's root objects; loading one takes a few frames, then destroys the
// roots of the scene before (but for those kept with DontDestroyOnLoad), builds the new one without sending
// messages, and activates it, so Awake and OnEnable run once everything in the scene exists.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private const int FramesToLoad = 4;
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<GameObject> sceneRoots = new List<GameObject>();
        private static readonly List<GameObject> keptRoots = new List<GameObject>();
        private static string activeScene = "";
        private static string loading;
        private static AsyncOperation operation;
        private static int framesLoading;

        /// <summary>For the host: the roots of every loaded object, those kept across scenes first.</summary>
        public static IEnumerable<GameObject> Roots => keptRoots.Concat(sceneRoots).ToList();

        /// <summary>The host registers the code that builds a scene.</summary>
        public static void AddScene(string sceneName, Action build) => scenes[sceneName] = build;

        public static Scene GetActiveScene() => new Scene { name = activeScene };

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!scenes.ContainsKey(sceneName)) throw new ArgumentException($"Scene '{sceneName}' is not registered.");
            loading = sceneName;
            framesLoading = 0;
            return operation = new AsyncOperation();
        }

        internal static void Advance()
        {
            if (loading == null) return;
            if (++framesLoading < FramesToLoad)
            {
                operation.progress = 0.9f * framesLoading / FramesToLoad;
                return;
            }

            foreach (var root in sceneRoots.ToList()) Lifecycle.Destroy(root);
            sceneRoots.Clear();
            activeScene = loading;
            loading = null;
            Lifecycle.suspended++;
            try
            {
                scenes[activeScene]();
            }
            finally
            {
                Lifecycle.suspended--;
            }

            foreach (var root in sceneRoots.ToList()) Lifecycle.Refresh(root);
            operation.progress = 1;
            operation.isDone = true;
        }

        internal static void AddRoot(GameObject go)
        {
            if (!keptRoots.Contains(go)) sceneRoots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            sceneRoots.Remove(go);
            keptRoots.Remove(go);
        }

        internal static void Keep(GameObject go)
        {
            if (go.transform.parent != null || keptRoots.Contains(go)) return;
            sceneRoots.Remove(go);
            keptRoots.Add(go);
        }
    }
}
