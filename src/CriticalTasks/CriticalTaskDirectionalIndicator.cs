/*
 * Points the directional indicator at a critical task's transform while that task is running.
 * Starting a task sets the target and activates this object; success or failure clears the target.
 */
using Missions.CriticalTasks;
using UnityEngine;

namespace UI.CriticalTasks
{
	public class CriticalTaskDirectionalIndicator : DirectionalIndicator
	{
		/// <summary>
		/// Subscribing in Awake rather than OnEnable keeps listening while the object is inactive,
		/// which is needed because the start event is what activates it.
		/// </summary>
		private void Awake()
		{
			CriticalTaskMessageBus.CriticalTaskStart += OnCriticalTaskStart;
			CriticalTaskMessageBus.CriticalTaskFailure += OnCriticalTaskFailure;
			CriticalTaskMessageBus.CriticalTaskSuccess += OnCriticalTaskSuccess;
		}

		private void OnDestroy()
		{
			CriticalTaskMessageBus.CriticalTaskStart -= OnCriticalTaskStart;
			CriticalTaskMessageBus.CriticalTaskFailure -= OnCriticalTaskFailure;
			CriticalTaskMessageBus.CriticalTaskSuccess -= OnCriticalTaskSuccess;
		}

		private void OnCriticalTaskStart(CriticalTask criticalTask, Transform transform)
		{
			target = transform;
			gameObject.SetActive(true);
		}

		private void OnCriticalTaskFailure() => 
			target = null;

		private void OnCriticalTaskSuccess() => 
			target = null;
	}
}
