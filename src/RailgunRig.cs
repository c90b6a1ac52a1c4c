/*
 * Buddy rig variant that exposes a serialized jetpack effect object read-only.
 */
using UnityEngine;

public class RailgunRig : BuddyRig
{
	[SerializeField] private GameObject jetpackFX;

	public GameObject JetpackFX
	{
		get
		{
			return jetpackFX;
		}
	}
}
