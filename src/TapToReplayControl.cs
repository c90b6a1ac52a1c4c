using System;
using UnityEngine;

/// <summary>
/// Tapping it asks the result screen for a replay.
/// </summary>
public class TapToReplayControl : MonoBehaviour
{
	public static event Action<GameObject> OnReplayEvent;

	private void Start()
	{
		UIEventListener.Get(gameObject).onClick += OnTap;
	}

	private void OnTap(GameObject button)
	{
		if (OnReplayEvent != null)
		{
			OnReplayEvent(button);
		}
	}
}
