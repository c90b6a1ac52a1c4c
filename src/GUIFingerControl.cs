/*
 * Tutorial pointer that Show reveals only during the MapSecondHint first-launch step, and only
 * when the current weapon is still at level 0 and its first perk costs coins the player can
 * afford. Depending on isPerkFinger and the weapon level, Show may also end the tutorial by
 * setting FullyComplete. Any gun level-up while the control is enabled hides the pointer and its
 * bounce.
 */
using System;
using UnityEngine;

public class GUIFingerControl : GUIControl
{
    [SerializeField]
    private TweenPosition fingerTween;

    [SerializeField]
    private bool isPerkFinger;

    [SerializeField]
    private GUIBounceControl bounce;

    private void OnEnable()
    {
        Gun.OnLevelUpgraded += new Action<Gun>(this.RemoveFinger);
    }

    private void OnDisable()
    {
        Gun.OnLevelUpgraded -= new Action<Gun>(this.RemoveFinger);
    }

    public override void Show(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        FirstLaunchStates firstLaunchState = SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState;
        this.fingerTween.gameObject.SetActive(false);
        if (this.fingerTween != null && firstLaunchState < FirstLaunchStates.FullyComplete && SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState == FirstLaunchStates.MapSecondHint)
        {
            ShootingGun currentWeapon = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;
            // Affordability is strict: with a 100-coin perk and exactly 100 coins no finger is
            // shown, and the first-launch state stays unchanged.
            if (currentWeapon.GetPerkByGunLevel(0).Currency == InGameCurrencyType.Coins && currentWeapon.Level == 0 && currentWeapon.GetPerkByGunLevel(0).Price < SingletonMonoBehaviour<Profile>.Instance.Coins)
            {
                this.fingerTween.gameObject.SetActive(true);
                this.fingerTween.enabled = true;
                if (this.bounce != null)
                {
                    this.bounce.Show();
                }
                if (this.isPerkFinger)
                {
                    SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState = FirstLaunchStates.FullyComplete;
                }
            }
            else if (currentWeapon.Level > 0)
            {
                // A weapon already upgraded past level 0 means this step is done, so the tutorial
                // is marked complete without showing the finger.
                SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState = FirstLaunchStates.FullyComplete;
            }
        }
        base.Show(onFinished, immediately, delay, callInvokes);
    }

    public override void Hide(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        this.fingerTween.gameObject.SetActive(false);
        base.Hide(onFinished, immediately, delay, callInvokes);
    }

    private void RemoveFinger(Gun gun)
    {
        this.fingerTween.gameObject.SetActive(false);
        if (this.bounce != null)
        {
            this.bounce.Hide();
        }
    }
}
