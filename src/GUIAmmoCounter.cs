/*
 * Shows the current weapon's remaining and total shots, and tints two background images by ammo
 * level. It refreshes when enabled, when the weapon changes and when ammo changes, reading
 * GunViewController.Instance.CurrentWeapon each time. UpdateAmmoCounter picks empty, low or full,
 * and the CounterState setter recolors only on an actual change. Subscriptions are added in
 * OnEnable and removed in OnDisable, so a disabled counter gets no updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIAmmoCounter : MonoBehaviour
{
	private	enum	AmmoCounterState
	{
		FillCounterState,
		LowCounterState,
		EmptyCounterState
	}
	
	private				const				string				normalAmmoIconName =  "icon_ammo";
	private				const				string				AMMO_TIMER_POSTFIX =  "s";
	
	[SerializeField]	private				Text				ammoText;
	[SerializeField]	private				Text				maxAmmoText;
	[SerializeField]	private				Image 				ammoIcon;

	[SerializeField]
	Image priceBack;
	[SerializeField]
	Image iconBack;

	Color priceBack_DefaultColor = new Color(0f, 0f, 0f, 100.0f / 255);
	Color iconBack_DefaultColor = new Color(0f, 0f, 0f, 70.0f / 255);

	Color priceBack_LowAmmoColor = new Color(1f, 0.5f, 0f, 200.0f / 255);
	Color iconBack_LowAmmoColor = new Color(235.0f / 255, 117.0f / 255, 0f, 200.0f / 255);

	Color priceBack_NoAmmoColor = new Color(244.0f / 255, 12.0f / 255, 64.0f / 255, 200.0f / 255);
	Color iconBack_NoAmmoColor = new Color(197.0f / 255, 3.0f / 255, 37.0f / 255, 200.0f / 255);

	float						gameScreenInitialShowDelay;
	bool						isBuyButtonControlShown;
	int							shotsLeft;
	AmmoCounterState	 		counterState;

	AmmoCounterState CounterState
	{
		get
		{
			return counterState;
		}
		set
		{
			// counterState starts as FillCounterState, the enum default, so a first full reading
			// leaves both images with their scene colors.
			if (counterState != value)
			{
				counterState = value;
				
				switch (counterState)
				{
				case AmmoCounterState.FillCounterState:
					priceBack.color = priceBack_DefaultColor;
					iconBack.color = iconBack_DefaultColor;
					break;
				case AmmoCounterState.LowCounterState:
					priceBack.color = priceBack_LowAmmoColor;
					iconBack.color = iconBack_LowAmmoColor;
					break;
				case AmmoCounterState.EmptyCounterState:
					priceBack.color = priceBack_NoAmmoColor;
					iconBack.color = iconBack_NoAmmoColor;
					break;
				}
			}
		}
	}

	void OnEnable()
	{
		UpdateAmmoCounter();
		GunViewController.OnWeaponChanged += WeaponChanged;
		ShootingGun.OnAmmoChanged += UpdateAmmoCounter;
	}

	void OnDisable()
	{
		GunViewController.OnWeaponChanged -= WeaponChanged;
		ShootingGun.OnAmmoChanged -= UpdateAmmoCounter;
	}

	void Start()
	{
		// Start refreshes again after the OnEnable calls have run, and WeaponChanged ignores the
		// null previous weapon.
		WeaponChanged(null);
	}

	/// <summary>
	/// Removes itself from both mini bank close events, so each subscription produces one call. It
	/// runs the RunShootDestroy title only if the game is still paused.
	/// </summary>
	void UnPauseAndCloseBank(bool isPurchaseCompleted)
	{
		if (GameStateMachine.Instance.CurrentState == GameState.IsPaused)
			EpicTitlesContainer.Instance.RunShootDestroy.Run();		
		MiniBankPopup.OnMiniBankClose   -= UnPauseAndCloseBank;
        MiniBankDoublePopup.OnMiniBankClose -= UnPauseAndCloseBank;
	}

	void OpenScreen(int screenId)
	{
		GameStateMachine.Instance.Pause();
		ScreenShotManager.Instance.Show();
	}
	
	void WeaponChanged(ShootingGun previousWeapon)
	{
		UpdateAmmoCounter();
	}

	/// <summary>
	/// The int parameter matches the OnAmmoChanged signature, and the counts are read from the
	/// weapon instead.
	/// </summary>
	void UpdateAmmoCounter(int count = 0)
	{
		var currentWeapon = GunViewController.Instance.CurrentWeapon;
		shotsLeft = currentWeapon.ShotsLeft;

		ammoText.text = currentWeapon.ShotsLeft.ToString();
		maxAmmoText.text = '/' + currentWeapon.TotalShots.ToString();

		// Empty takes priority, so a weapon with zero shots gets the empty colors even if
		// IsTimeToBuySomeAmmo is also true.
		if (currentWeapon.ShotsLeft == 0)
		{
			CounterState = AmmoCounterState.EmptyCounterState;
		}
		else if (currentWeapon.IsTimeToBuySomeAmmo)
		{
			CounterState = AmmoCounterState.LowCounterState;
		}
		else
		{
			CounterState = AmmoCounterState.FillCounterState;
		}
	}
}
