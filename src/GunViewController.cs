using System;
using UnityEngine;

/// <summary>
/// The heroes' guns (built from CSVData/GunsData as their prefab would give them). The current gun
/// is the one shown and in hand; the selected gun (LastSelectedGun, kept by the profile) is the one
/// chosen to play with.
/// </summary>
public class GunViewController : SingletonMonoBehaviour<GunViewController>
{
	private const string GUNS_DATA_PATH = "CSVData/GunsData";

	/// <summary>
	/// Raised with the new current gun.
	/// </summary>
	public static event Action<ShootingGun> OnWeaponChanged;

	private ShootingGun[] shootingGuns;
	private GunID? currentGunID;
	private GunBulletControl bulletsControl = new GunBulletControl();
	private ShootingController shootingController = new ShootingController();

	/// <summary>
	/// While the guns are being built the list is empty, so a gun waking up can ask for it.
	/// </summary>
	public ShootingGun[] ShootingGuns
	{
		get
		{
			if (shootingGuns == null)
			{
				shootingGuns = new ShootingGun[0];
				shootingGuns = PrefabData.Create<ShootingGun>(transform, GUNS_DATA_PATH).ToArray();
				currentGunID = null;
				if (CurrentWeapon != null)
				{
					CurrentWeapon.Take();
				}
			}
			return shootingGuns;
		}
	}

	public GunID LastSelectedGun
	{
		get { return SingletonMonoBehaviour<Profile>.Instance.GetCurrentGunID(); }
	}

	/// <summary>
	/// A change takes the new gun in hand and tells the listeners.
	/// </summary>
	public GunID CurrentGunID
	{
		get
		{
			if (currentGunID == null)
			{
				currentGunID = LastSelectedGun;
			}
			return currentGunID.Value;
		}
		set
		{
			ShootingGun previous = CurrentWeapon;
			currentGunID = value;
			ShootingGun current = CurrentWeapon;
			if (previous != current)
			{
				if (previous != null)
				{
					previous.UnTake();
				}
				if (current != null)
				{
					current.Take();
				}
				if (OnWeaponChanged != null)
				{
					OnWeaponChanged(current);
				}
			}
		}
	}

	public ShootingGun CurrentWeapon
	{
		get { return GetGunByID(CurrentGunID); }
	}

	public int BuyableGunsCount
	{
		get { return Array.FindAll(ShootingGuns, gun => gun.AvailibleForBuy).Length; }
	}

	public GunBulletControl BulletsControl
	{
		get { return bulletsControl; }
	}

	public ShootingController ShootingControllerInstance
	{
		get { return shootingController; }
	}

	/// <summary>
	/// Null when no gun has the id.
	/// </summary>
	public ShootingGun GetGunByID(GunID id)
	{
		return Array.Find(ShootingGuns, gun => gun.GunId == id);
	}

	/// <summary>
	/// Selects the gun to play with and takes it in hand; choosing the gun in hand again takes it anew, so a level
	/// bought since applies its perks, and tells the listeners.
	/// </summary>
	public void ChooseGun(GunID id)
	{
		SingletonMonoBehaviour<Profile>.Instance.SetCurrentGunID(id);
		ShootingGun previous = CurrentWeapon;
		CurrentGunID = id;
		if (previous != null && previous == CurrentWeapon)
		{
			previous.Take();
			if (OnWeaponChanged != null)
			{
				OnWeaponChanged(previous);
			}
		}
	}

	/// <summary>
	/// Shows the gun without selecting it.
	/// </summary>
	public void ChooseGunID(GunID id)
	{
		CurrentGunID = id;
	}

	/// <summary>
	/// Lends the gun for the next run (or ends the loan); a lent gun is the one in hand.
	/// </summary>
	public void ApplayOfferedWeapon(bool isOffer, GunID id)
	{
		ShootingGun gun = GetGunByID(id);
		gun.IsOfferMode = isOffer;
		if (isOffer)
		{
			CurrentGunID = id;
		}
		else if (CurrentGunID == id && !gun.IsBought)
		{
			CurrentGunID = LastSelectedGun;
		}
	}

	/// <summary>
	/// After the run is lost: a gun lent for it is not lent any more.
	/// </summary>
	public void ResetState()
	{
		foreach (ShootingGun gun in ShootingGuns)
		{
			gun.IsOfferMode = false;
		}
	}

	/// <summary>
	/// After the guns' levels were reset: the selected gun is taken in hand again.
	/// </summary>
	public void InitWeapon()
	{
		CurrentGunID = LastSelectedGun;
	}

	/// <summary>
	/// Before each shot: the hero's shooting animation.
	/// </summary>
	public void SetShootingParams()
	{
		BuddyRig rig = SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig;
		if (rig != null)
		{
			rig.SetTriggerAnimatorParam(BuddyRig.ShootHash);
		}
	}
}
