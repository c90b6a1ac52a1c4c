/*
 * Drives the gun sight's reload indicator and no-ammo warning from static gun, actor, touch and
 * ability events. Handlers are subscribed in OnEnable, removed in OnDisable, and work through two
 * properties, IsReloadStarted and IsNoAmmo, whose setters show or hide the matching controls.
 * Starting a reload launches a coroutine that drains a fill image until the flag is cleared. The
 * no-ammo bounce plays at most once per touch release, because TouchEnd re-arms canBounceNoAmmo
 * and playing the bounce clears it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GUIGunSightControl : MonoBehaviour
{

	[SerializeField] private GameObject reloadAmmoControl;
	[SerializeField] private GameObject noAmmoControl;
	[SerializeField] private Image     reloadProgress;
	[SerializeField] private float     noAmmoShowTime;
	[SerializeField] private UITweenScale noAmmoBounce;
	[SerializeField] private UITweenScale noAmmo;
	[SerializeField] private UITweenScale reloadingBounce;
	private                  bool         isReloadStarted;
	private                  bool         isNoAmmo;
	private                  bool         canBounceNoAmmo;

	private bool IsReloadStarted
	{
		get { return isReloadStarted; }
		// Setting true shows the reload control unless the tutorial is active, and starts
		// UpdateReloadProgress, which polls this flag; setting false hides the control, and the
		// coroutine then ends on its next frame.
		set
		{
			isReloadStarted = value;
			
			if (isReloadStarted)
			{
				if (!TutorialManager.Instance.IsActive) reloadAmmoControl.SetActive(true);
				StartCoroutine (UpdateReloadProgress());
			}
			else reloadAmmoControl.SetActive(false);
		}
	}

	private bool IsNoAmmo
	{
		get { return isNoAmmo; }
		set
		{ 
			// Only a change of value acts, so repeated zero-ammo updates don't replay the warning;
			// turning true reuses the cannot-fire handler to show and animate the control.
			if (isNoAmmo != value)
			{
				isNoAmmo = value;
				if (value) ShootingGun_OnCannotFire();
				else noAmmoControl.SetActive(false);
			}
		}
	}

	private void OnEnable()
	{
		// Each subscription here has a matching removal in OnDisable, so the static events stop
		// calling this instance while it is disabled.
		ReloadableGun.OnStartReload += ReloadableGun_OnStartReload;
		ReloadableGun.OnEndReload   += ReloadableGun_OnEndReload;

		ShootingGun.OnAmmoChanged   += ShootingGun_OnAmmoChanged;
		
		Actor.FullHitEvent     += HideCrosshair;
		Actor.ResetToStartEvent  += HideCrosshair;
		
		// Dash activation hides the sight, and the end of the dash re-checks it through
		// ShowCrosshair; the keys are built from the ability type's name.
		NotificationCenter.Add("OnActivated_" + AbilityType.Dash, HideCrosshair);
		NotificationCenter.Add("OnStopped_" + AbilityType.Dash, ShowCrosshair);
		
		HeadstartPowerup.HeadStartEnd    += ShowCrosshair;
		
		ShootingGun.OnCannotFire += ShootingGun_OnCannotFire;
		ShootingGun.OnCannotFireAsReloading += ShootingGun_OnCannotFireAsReloading;
		TouchManager.TouchEndedEvent    += TouchEnd;
	}

	private void OnDisable()
	{
		ReloadableGun.OnStartReload -= ReloadableGun_OnStartReload;
		ReloadableGun.OnEndReload   -= ReloadableGun_OnEndReload;

		ShootingGun.OnAmmoChanged   -= ShootingGun_OnAmmoChanged;

		Actor.FullHitEvent     -= HideCrosshair;
		Actor.ResetToStartEvent  -= HideCrosshair;

		NotificationCenter.Remove("OnActivated_" + AbilityType.Dash, HideCrosshair);
		NotificationCenter.Remove("OnStopped_" + AbilityType.Dash, ShowCrosshair);

		HeadstartPowerup.HeadStartEnd      -= ShowCrosshair;
		
		ShootingGun.OnCannotFire -= ShootingGun_OnCannotFire;
		ShootingGun.OnCannotFireAsReloading -= ShootingGun_OnCannotFireAsReloading;
		TouchManager.TouchEndedEvent    -= TouchEnd;
	}

	private void Start()
	{
		// Both controls start hidden and appear only when an event sets one of the flags.
		noAmmoControl.SetActive(false);
		reloadAmmoControl.SetActive(false);
	}

	IEnumerator UpdateReloadProgress ()
	{
		// The weapon is captured once per reload; fill is 1 minus ReloadProgress, so progress 0.25
		// gives a fill of 0.75, and the image drains as the reload proceeds.
		var currentWeapon = GunViewController.Instance.CurrentWeapon;
		while(IsReloadStarted)
		{
			reloadProgress.fillAmount = 1 - currentWeapon.ReloadProgress;
			yield return null;
		}
		
        // Reached once the flag is false, leaving the image empty.
        reloadProgress.fillAmount = 0;
	}
	
	private void TouchEnd(TouchInfo touch)
	{
		// Re-arms the bounce, so holding fire on an empty gun bounces once per touch rather than
		// on every failed shot.
		canBounceNoAmmo = true;
	}

	private void ReloadableGun_OnStartReload()
	{
		IsReloadStarted = true;
	}

	private void ReloadableGun_OnEndReload(bool isResetLoad = true)
	{
		// A call with false leaves the reload indicator and its coroutine running.
		if (isResetLoad)
		{
			IsReloadStarted = false;
		}
	}

	private void ShootingGun_OnAmmoChanged(int ammoCount)
	{
		// For example, 0 shots sets IsNoAmmo true and shows the warning, and any positive count
		// hides it.
		IsNoAmmo = ammoCount == 0;
	}

	private void ShowCrosshair()
	{
		// The sight is restored only while the game is running, dash is off, the tutorial is off
		// and the actor hasn't fully collided; the no-ammo state is then read again from
		// ShotsLeft, since HideCrosshair forced it false.
		if (GameStateMachine.Instance.CurrentState == GameState.IsRunning && !AbilityManager.Instance.DashAbility.IsActived
		    && !TutorialManager.Instance.IsActive && !Actor.Instance.isFullCollided)
		{
			IsNoAmmo = GunViewController.Instance.CurrentWeapon.ShotsLeft == 0;
		}
	}

	private void HideCrosshair()
	{
		IsReloadStarted = false;
		if (IsNoAmmo) IsNoAmmo = false;
	}

	private void ShootingGun_OnCannotFire()
	{
		// The noAmmo tween restarts on every call, but the extra bounce needs both an armed flag
		// and a bounce that isn't already active.
		noAmmoControl.SetActive(true);
		noAmmo.ResetToBeginning();
		noAmmo.PlayForward();
		if (!noAmmoBounce.isActiveAndEnabled && canBounceNoAmmo)
		{
			canBounceNoAmmo = false;
			noAmmoBounce.ResetToBeginning();
			noAmmoBounce.PlayForward();
		}
	}

	private void ShootingGun_OnCannotFireAsReloading()
	{
		// Restarts from the beginning on each attempt, so rapid taps during a reload retrigger it.
		reloadingBounce.ResetToBeginning();
		reloadingBounce.PlayForward();
	}
}
