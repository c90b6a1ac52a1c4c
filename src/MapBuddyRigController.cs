/*
 * Drives a buddy's map animations and keeps its shop-animated outfit animators in step with the
 * main rig animator. CollectAnimatedOutfits must run first to fill the outfit list. After that,
 * each idle entry alternates between two action ids and applies the chosen one, after a 5 second
 * delay, to the rig and to every collected outfit.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapBuddyRigController : CharacterBehaviour
{
	private const int START_ACTION_ID = 1;
	private const int ACTION_A_ID = 2;
	private const float animationDelay = 5.0f;

	GameObject rigRoot;
	/// <summary>
	/// Starts as ACTION_A_ID, so the first idle entry picks the start action unless
	/// PlayStartActionAfterAppearOnMap ran first.
	/// </summary>
	int lastActionID = ACTION_A_ID;
	private List<Animator> currentAnimatedOutfits = new List<Animator>();

	public void CollectAnimatedOutfits(GameObject rigRoot)
	{
		// Only active children are searched, and repeated calls append to the list without
		// clearing it.
		var outfits = rigRoot.GetComponentsInChildren<AnimatedOutfit>();

		foreach (var outfit in outfits)
		{
			if (outfit.AnimatedInShop)
			{
				currentAnimatedOutfits.Add(outfit.Animator);
			}
		}

		Rig.Animator.SetTrigger(SingletonMonoBehaviour<Actor>.Instance.ResetHash);
	}

	public void SetBuddyAppearState()
	{
		Rig.Animator.ResetTrigger(SingletonMonoBehaviour<Actor>.Instance.ResetHash);
		Rig.Animator.SetTrigger(SingletonMonoBehaviour<Actor>.Instance.AppearOnMapHash);
	}

	public void SetBuddyDisappearState()
	{
		Rig.Animator.SetTrigger(SingletonMonoBehaviour<Actor>.Instance.DisappearOnMapHash);
	}

	protected void PlayStartActionAfterAppearOnMap()
	{
		Rig.Animator.SetTrigger(SingletonMonoBehaviour<Actor>.Instance.ResetOnMapHash);

		foreach (var item in currentAnimatedOutfits)
		{
			item.SetTrigger(SingletonMonoBehaviour<Actor>.Instance.ResetOnMapHash);
		}

		lastActionID = START_ACTION_ID;
	}

	protected void OnEnterIdleState()
	{
		// Alternates the action: after action 1 the next is 2, and after 2 (the initial value) it
		// is 1.
		int animationState = lastActionID == START_ACTION_ID ? ACTION_A_ID : START_ACTION_ID;

		// Cancels any pending delayed call for this object, so only the latest idle entry
		// schedules an action.
		SingletonMonoBehaviour<Scheduler>.Instance.UnscheduleAllMethodForTarget(this);
		SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
			{
				SetAnimationState(animationState);
			}, animationDelay);
	}

	void SetAnimationState(int animationState)
	{
		Rig.Animator.SetInteger(SingletonMonoBehaviour<Actor>.Instance.AnimationStateIdHash, animationState);
		Rig.Animator.SetTrigger(SingletonMonoBehaviour<Actor>.Instance.EnterInActionHash);

		foreach (var item in currentAnimatedOutfits)
		{
			item.SetInteger(SingletonMonoBehaviour<Actor>.Instance.AnimationStateIdHash, animationState);
			item.SetTrigger(SingletonMonoBehaviour<Actor>.Instance.EnterInActionHash);
		}

		lastActionID = animationState;
	}
}
