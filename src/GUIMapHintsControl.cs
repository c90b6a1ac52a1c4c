/*
 * Drives the first-launch hints on the map. Showing the control advances the profile's
 * first-launch state and subscribes to FIRST_NODE_OPENED, and hiding it unsubscribes and hides the
 * helper finger.
 */
using UnityEngine;

public class GUIMapHintsControl : GUIControl
{
	private const string FINGER_STATE = "FingerState";
	[SerializeField] private MapFingerHints finger;
	[SerializeField] private tk2dSprite helperFinger;
	[SerializeField] private TweenPosition fingerTween;

	public override void Show(System.Action<GUIControl> onFinished, bool immediately = false, float delay = -1f, bool callInvokes = false)
	{
		HintsOnMapOpened();
		base.Show(onFinished, immediately, delay, callInvokes);
	}

	public override void Hide(System.Action<GUIControl> onFinished, bool immediately = false, float delay = -1f, bool callInvokes = false)
	{
		HintsOnMapClosed();
		base.Hide(onFinished, immediately, delay, callInvokes);
	}

	private void SetupHintText()
	{
		FirstLaunchStates state = SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState;
		switch (state)
		{
		case FirstLaunchStates.MapSecondHint :
			if (finger is MapFingerHintsStore)
			{
				(finger as MapFingerHintsStore).MoveToStore();
			}
			helperFinger.gameObject.SetActive(true);
			fingerTween.enabled = true;
			break;
		}
	}

	private void HintsOnMapOpened()
	{
		helperFinger.gameObject.SetActive(false);
		var state = SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState;
		// The hint flow runs only while the tutorial is not FullyComplete.
		if (state < FirstLaunchStates.FullyComplete)
		{
			NotificationCenter.Add("FIRST_NODE_OPENED", FirstNodeOpened);
			if (state == FirstLaunchStates.MapFirstHint)
			{
				SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState = FirstLaunchStates.MapSecondHint;
			}
			else if (state == FirstLaunchStates.MapSecondHint)
			{
				ShootingGun gun = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;
				// The finger is shown only if the level-0 perk costs coins, the gun is still at
				// level 0, and the player has more coins than the price. An already upgraded gun
				// ends the tutorial.
				if (gun.GetPerkByGunLevel(0).Currency == CurrencyType.Coins && gun.Level == 0 && gun.GetPerkByGunLevel(0).Price < SingletonMonoBehaviour<Profile>.Instance.Coins)
				{
					SetupHintText();
				}
				else if (gun.Level > 0)
				{
					SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState = FirstLaunchStates.FullyComplete;
				}
			}
			else if (state < FirstLaunchStates.MapOpened)
			{
				SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState = FirstLaunchStates.MapOpened;
			}
		}
	}

	private void HintsOnMapClosed()
	{
		NotificationCenter.Remove("FIRST_NODE_OPENED", FirstNodeOpened);
		helperFinger.gameObject.SetActive(false);
	}

	private void FirstNodeOpened()
	{
		// Opening the first node sets MapFirstHint, and the next map open then advances to
		// MapSecondHint.
		if (SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState < FirstLaunchStates.FullyComplete)
		{
			SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState = FirstLaunchStates.MapFirstHint;
			SetupHintText();
		}
	}
}
