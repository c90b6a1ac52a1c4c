/*
 * Buddy rig variant that adds a serialized hat Animator, exposed read-only.
 */
using UnityEngine;

public class ChickenRig : BuddyRig
{
	[SerializeField] private Animator hat;

	public Animator Hat
	{
		get
		{
			return hat;
		}
	}
}
