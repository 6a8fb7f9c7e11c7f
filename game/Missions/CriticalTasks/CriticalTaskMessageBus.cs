/*
 * Static events for critical tasks, each raised through its Invoke method, which does nothing
 * without subscribers. The warning and the start pass the task, and the start also passes a target
 * transform.
 */
using System;
using UnityEngine;

namespace Missions.CriticalTasks
{
    public static class CriticalTaskMessageBus
    {
        public static event Action<CriticalTask> CriticalTaskWarning;
        public static event Action<CriticalTask, Transform> CriticalTaskStart;
        /// <summary>
        /// The remaining value is passed on unchanged, and nothing here checks its range.
        /// </summary>
        public static event Action<float> CriticalTaskCountdownTick;
        public static event Action CriticalTaskSuccess;
        public static event Action CriticalTaskFailure;

        public static void InvokeCriticalTaskWarning(CriticalTask task) => CriticalTaskWarning?.Invoke(task);
        public static void InvokeCriticalTaskStart(CriticalTask task, Transform target) => CriticalTaskStart?.Invoke(task, target);
        public static void InvokeCriticalTaskCountdownTick(float remaining) => CriticalTaskCountdownTick?.Invoke(remaining);
        public static void InvokeCriticalTaskSuccess() => CriticalTaskSuccess?.Invoke();
        public static void InvokeCriticalTaskFailure() => CriticalTaskFailure?.Invoke();
    }
}
