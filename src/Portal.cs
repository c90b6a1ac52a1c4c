using System;
using UnityEngine;

/// <summary>
/// A portal on the track: the entrance takes the run into the target location's chunks, the exit
/// brings it back.
/// </summary>
public class Portal : MonoBehaviour
{
	public static event Action<DecorLocation> OnEnterInPortal;
	public static event Action OnExitFromPortal;

	[SerializeField]
	private DecorLocation targetLocation;
	[SerializeField]
	private bool isExit;

	private void OnTriggerEnter(Collider other)
	{
		if (other.GetComponentInParent<Actor>() == null)
		{
			return;
		}

		if (isExit)
		{
			if (OnExitFromPortal != null)
			{
				OnExitFromPortal();
			}
		}
		else if (OnEnterInPortal != null)
		{
			OnEnterInPortal(targetLocation);
		}
	}
}
