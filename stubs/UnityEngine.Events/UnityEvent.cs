// Stand-in for UnityEngine.Events (UnityEvent, UnityAction) and the editor's UnityEventTools, written for
// this project. A persistent listener is a target and a method name, as a saved scene holds it, so a clone
// made by Instantiate calls the cloned target; runtime listeners are called after them, in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        [SerializeField] internal Object target;
        [SerializeField] internal string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal void AddPersistent(Object target, string methodName) =>
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });

        protected void InvokePersistent()
        {
            foreach (var call in m_PersistentCalls.ToArray())
                if (call.target)
                    ((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), call.target, call.methodName))();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);

        public void Invoke()
        {
            InvokePersistent();
            foreach (var call in calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (var call in calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    /// <summary>What the editor does when a designer wires a button to a method in the inspector.</summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEventBase unityEvent, UnityAction call) =>
            unityEvent.AddPersistent((UnityEngine.Object)call.Target, call.Method.Name);
    }
}
