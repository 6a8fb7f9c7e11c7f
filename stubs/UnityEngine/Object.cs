// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject), written for this project from how the game's code uses it. Not Unity's code.
// Objects live in a tree of GameObjects; activating and deactivating them sends Unity's messages
// (Awake, OnEnable, OnDisable, OnDestroy) by name, and Engine.Step runs Start, Update and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Instantiate(original, parent);

        public static void DontDestroyOnLoad(Object target) =>
            SceneManager.Keep(target is Component c ? c.gameObject : (GameObject)target);
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // Every object gets a RectTransform here, while a new Unity GameObject gets a plain
            // Transform unless a UI component asks for a RectTransform.
            var t = new RectTransform();
            t.gameObject = this;
            components.Add(t);
            SceneManager.AddRoot(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active) return;
            active = value;
            Lifecycle.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // Any RequireComponent attribute on the type is not acted on here, while Unity also
            // adds the components it names; a duplicate of a component Unity allows only once is
            // not refused either.
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Lifecycle.Refresh(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>This object and all below it, depth first.</summary>
        internal IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.ToArray().SelectMany(c => c.gameObject.Tree()));

        public void SendMessage(string methodName)
        {
            // A name that no MonoBehaviour on the object defines is passed over silently here,
            // while Unity's SendMessage with its default options logs an error that the message
            // has no receiver.
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) Lifecycle.Send(b, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Lifecycle.Refresh(gameObject);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }

            var c = new Coroutine(routine);
            coroutines.Add(c);
            c.Step(this);
            return c;
        }

        public void StopAllCoroutines() => coroutines.Clear();
    }

    /// <summary>
    /// Sends Unity's messages: a method of that name, of any visibility, found first from the most derived
    /// class up, is called; an exception is logged and the caller goes on, as in Unity.
    /// </summary>
    internal static class Lifecycle
    {
        /// <summary>While above zero (a scene or a clone being built), no messages are sent.</summary>
        internal static int suspended;

        private static readonly Dictionary<(Type, string), System.Reflection.MethodInfo> methods =
            new Dictionary<(Type, string), System.Reflection.MethodInfo>();

        internal static void Send(object target, string message)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, message), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                        System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, message)] = method;
            }

            if (method == null) return;
            try
            {
                method.Invoke(target, null);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Brings the messages of this object and those below it in line with their active state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (suspended > 0 || go.destroyed) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (go.activeInHierarchy)
                {
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                    }

                    if (b.enabled && !b.live && go.activeInHierarchy)
                    {
                        b.live = true;
                        Send(b, "OnEnable");
                    }
                }
                else
                {
                    b.coroutines.Clear();
                }

                if (b.live && (!b.enabled || !go.activeInHierarchy))
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
            }

            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        /// <summary>Disables and destroys a whole tree, as unloading its scene does.</summary>
        internal static void Destroy(GameObject root)
        {
            var all = root.Tree().ToList();
            foreach (var b in all.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.live).ToList())
            {
                b.live = false;
                Send(b, "OnDisable");
            }

            foreach (var b in all.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
                Send(b, "OnDestroy");
            foreach (var o in all.SelectMany(g => g.components.Cast<Object>().Append(g))) o.destroyed = true;
        }
    }
}
