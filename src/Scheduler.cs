using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls methods after a delay in scaled time; a call whose target has been destroyed is dropped.
/// </summary>
public class Scheduler : SingletonMonoBehaviour<Scheduler>
{
	private class ScheduledCall
	{
		public UnityEngine.Object target;
		public Action method;
		public float timeLeft;
	}

	private readonly List<ScheduledCall> calls = new List<ScheduledCall>();

	public void CallMethodWithDelay(UnityEngine.Object target, Action method, float delay)
	{
		calls.Add(new ScheduledCall { target = target, method = method, timeLeft = delay });
	}

	public void UnscheduleAllMethodForTarget(UnityEngine.Object target)
	{
		calls.RemoveAll(x => x.target == target);
	}

	private void Update()
	{
		foreach (var call in calls.ToArray())
		{
			call.timeLeft -= Time.deltaTime;
			if (call.timeLeft > 0f)
			{
				continue;
			}

			calls.Remove(call);
			if (call.target != null)
			{
				call.method();
			}
		}
	}
}
