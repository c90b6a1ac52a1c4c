/*
 * Adds a perk's effect to a ShootingGun or takes it off again. Activation applies it with sign +1,
 * deactivation applies the same amount with -1, and IsActive records which one ran last.
 */
using System;
using UnityEngine;

/// <summary>
/// One perk of a gun: its price and what it adds to the gun while the gun is taken.
/// </summary>
[Serializable]
public class GunPerk
{
	[SerializeField]
	private GunPerkType type;
	[SerializeField]
	private float value;
	[SerializeField]
	private int price;
	[SerializeField]
	private InGameCurrencyType currency;

	public int Price
	{
		get { return price; }
	}

	public InGameCurrencyType Currency
	{
		get { return currency; }
	}

	public bool IsActive { get; private set; }

	public void ActivatePerk(ShootingGun gun)
	{
		Apply(gun, 1);
		IsActive = true;
	}

	public void DeactivatePerk(ShootingGun gun)
	{
		Apply(gun, -1);
		IsActive = false;
	}

	private void Apply(ShootingGun gun, int sign)
	{
		// Counter perks move by sign times value, so one activation followed by one deactivation
		// returns them to where they started. Flag perks are simply switched on or off.
		bool on = sign > 0;
		WizardGun wizard = gun as WizardGun;
		switch (type)
		{
		case GunPerkType.MaxAmmo:
			// The cast to int drops the fraction, so a value of 2.7 changes the count by 2.
			gun.AdditionalMaxAmmo += sign * (int)value;
			break;
		case GunPerkType.AmmoPickUp:
			gun.AdditionalAmmoToPickUp += sign * (int)value;
			break;
		case GunPerkType.NoReload:
			gun.SetShootWithoutReloading(on);
			break;
		case GunPerkType.CoinsIncreaser:
			gun.IsCoinsIncreaserGun = on;
			break;
		case GunPerkType.TreasureChestCoins:
			gun.IsTreasureChestCoinsMultiplierEnabled = on;
			// Switching the perk off sets the multiplier to 1, not back to any earlier value.
			gun.TreasureChestCoinsMultiplier = on ? value : 1f;
			break;
		case GunPerkType.BulletJumps:
			// Jump perks change only a WizardGun and do nothing on other guns.
			if (wizard != null)
			{
				wizard.AdditionalJumps += sign * (int)value;
			}
			break;
		case GunPerkType.BulletJumpRange:
			if (wizard != null)
			{
				wizard.AdditionalJumpRange += sign * value;
			}
			break;
		}
	}
}
