/*
 * Gathers a buddy character's guns, outfits and outfit-view objects, and passes animator parameter
 * changes on to the animated outfits below it. Outfits are found once, on first access, by
 * searching every child object including inactive ones. The animated subset is filtered from that
 * same cached array and is also kept for the object's lifetime. The float and int setters only
 * touch outfits whose visibility flags overlap the requested mask, and every setter skips
 * animators that lack the parameter. Awake builds Muzzles in the same order as the guns array.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuddyRig : CharacterRig
{
	/// <summary>
	/// Parameter hashes shared with callers that drive the outfit animators through the setters
	/// below.
	/// </summary>
	public static readonly int RunTimeHash = Animator.StringToHash("RunTime");
	public static readonly int ShootHash = Animator.StringToHash("Shoot");
	public static readonly int InShopHash = Animator.StringToHash("InShop");
	public static readonly int ResetHash = Animator.StringToHash("Reset");
	public static readonly int PlayDestructionAnimationHash = Animator.StringToHash("PlayDestructionAnimation");

	[SerializeField] private BuddyLegsFx buddyLegs;
	[SerializeField] private BuddyTorsoFx buddyTorso;
	[SerializeField] private GunData[] guns;
	public GameObject[] Muzzles { get; private set; }
	[SerializeField] private GameObject buddyMesh;
	[SerializeField] private GameObject nonHelicopterOutfitRoot;
	[SerializeField] private GameObject helicopterOutfitRoot;
	[SerializeField] private GameObject idleFx;
	[SerializeField] private GameObject[] outfitView;

	public BuddyLegsFx BuddyLegs
	{
		get
		{
			return buddyLegs;
		}
	}

	public BuddyTorsoFx BuddyTorso
	{
		get
		{
			return buddyTorso;
		}
	}

	public GunData[] Guns
	{
		get
		{
			return guns;
		}
	}

	/// <summary>
	/// Cached on the first read of Outfits, so outfits added under the rig later are not picked up.
	/// </summary>
	private Outfit[] outfits;
	public Outfit[] Outfits
	{
		get
		{
			if (outfits == null)
			{
				outfits = GetComponentsInChildren<Outfit>(true);

				if (outfits == null)
				{
					outfits = new Outfit[0];
				}
			}

			return outfits;
		}
	}

	/// <summary>
	/// The flag, not an empty list, marks the list as built, so a rig with no animated outfits is
	/// scanned only once and repeated reads never add duplicates.
	/// </summary>
	private bool animatedOutfitsInitialized = false;
	private List<AnimatedOutfit> animatedOutfits = new List<AnimatedOutfit>();
	public List<AnimatedOutfit> AnimatedOutfits
	{
		get
		{
			if (!animatedOutfitsInitialized)
			{
				foreach (var outfit in Outfits)
				{
					if (outfit is AnimatedOutfit)
					{
						animatedOutfits.Add((AnimatedOutfit)outfit);
					}
				}

				animatedOutfitsInitialized = true;
			}

			return animatedOutfits;
		}
	}

	/// <summary>
	/// Write-only: enabling or disabling the weapon toggles each gun's muzzle object and shows or
	/// hides each of that gun's view objects along with it.
	/// </summary>
	public bool IsAcitiveWeapon
	{
		set
		{
			foreach (var gun in guns)
			{
				gun.muzzle.gameObject.SetActive(value);

				foreach (var o in gun.view)
				{
					if (value)
					{
						o.Show();
					}
					else
					{
						o.Hide();
					}
				}
			}
		}
	}

	public GameObject BuddyMesh
	{
		get
		{
			return buddyMesh;
		}
	}

	private bool isOutfitViewVisible;

	private bool IsOutfitViewVisible
	{
		get
		{
			return isOutfitViewVisible;
		}

		// Stores the flag, then activates or deactivates every outfit-view object; a null array
		// only updates the flag.
		set
		{
			this.isOutfitViewVisible = value;

			if (outfitView != null)
			{
				foreach (var view in outfitView)
				{
					view.SetActive(value);
				}
			}
		}
	}

	/// <summary>
	/// Muzzles[i] is the object of guns[i].muzzle, so its indices line up with Guns and with
	/// PlayShootVfx's gunIndex.
	/// </summary>
	void Awake()
	{
		Muzzles = new GameObject[guns.Length];

		for (int i = 0; i < guns.Length; i++)
		{
			Muzzles[i] = guns[i].muzzle.gameObject;
		}
	}

	public void SetShopFlag(bool flag)
	{
		// InShop is set before Reset fires, so the outfit animators already hold the new shop flag
		// when the reset trigger is processed.
		SetBoolAnimatorParam(InShopHash, flag, Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Result | Outfit.OutfitVisibility.Map | Outfit.OutfitVisibility.Shop);
		SetTriggerAnimatorParam(ResetHash, Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Result | Outfit.OutfitVisibility.Map | Outfit.OutfitVisibility.Shop);
	}

	public void SetFloatAnimatorParam(int paramName, float value, Outfit.OutfitVisibility visibility = Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Result | Outfit.OutfitVisibility.Map | Outfit.OutfitVisibility.Shop)
	{
		foreach (var outfit in AnimatedOutfits)
		{
			// Bitmask overlap test: an outfit marked only Shop is skipped when the mask is Game,
			// because Shop & Game is 0.
			if ((outfit.Visibility & visibility) != 0)
			{
				if (outfit.Animator.ContainsParam(paramName))
				{
					outfit.Animator.SetFloat(paramName, value);
				}
			}
		}
	}

	public void SetIntAnimatorParam(int paramName, int value, Outfit.OutfitVisibility visibility = Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Result | Outfit.OutfitVisibility.Map | Outfit.OutfitVisibility.Shop)
	{
		foreach (var outfit in AnimatedOutfits)
		{
			if ((outfit.Visibility & visibility) != 0)
			{
				if (outfit.Animator.ContainsParam(paramName))
				{
					outfit.Animator.SetInteger(paramName, value);
				}
			}
		}
	}

	/// <summary>
	/// Sets the bool on each animated outfit whose animator declares the parameter.
	/// </summary>
	public void SetBoolAnimatorParam(int paramName, bool value, Outfit.OutfitVisibility visibility = Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Result | Outfit.OutfitVisibility.Map | Outfit.OutfitVisibility.Shop)
	{
		foreach (var outfit in AnimatedOutfits)
		{
			if (outfit.Animator.ContainsParam(paramName))
			{
				outfit.Animator.SetBool(paramName, value);
			}
		}
	}

	public void SetTriggerAnimatorParam(int paramName, Outfit.OutfitVisibility visibility = Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Result | Outfit.OutfitVisibility.Map | Outfit.OutfitVisibility.Shop)
	{
		foreach (var outfit in AnimatedOutfits)
		{
			if (outfit.Animator.ContainsParam(paramName))
			{
				outfit.Animator.SetTrigger(paramName);
			}
		}
	}

	public void ResetTriggerAnimatorParam(int paramName, Outfit.OutfitVisibility visibility = Outfit.OutfitVisibility.Game | Outfit.OutfitVisibility.Result | Outfit.OutfitVisibility.Map | Outfit.OutfitVisibility.Shop)
	{
		foreach (var outfit in AnimatedOutfits)
		{
			if (outfit.Animator.ContainsParam(paramName))
			{
				outfit.Animator.ResetTrigger(paramName);
			}
		}
	}

	public void ShowOutfitView(bool includeBuddyMesh = false)
	{
		ChangeOutfitViewState(true, includeBuddyMesh);
	}

	public void HideOutfitView(bool includeBuddyMesh = false)
	{
		ChangeOutfitViewState(false, includeBuddyMesh);
	}

	/// <summary>
	/// The two roots always get opposite active states, and a missing root is skipped.
	/// </summary>
	public void SwitchHelicopterOutfits(bool visible)
	{
		if (helicopterOutfitRoot != null)
		{
			helicopterOutfitRoot.SetActive(visible);
		}

		if (nonHelicopterOutfitRoot != null)
		{
			nonHelicopterOutfitRoot.SetActive(!visible);
		}
	}

	public void StopAnimatedOutfitsAnimations()
	{
		// Iterates the backing list directly, so only outfits already collected by an earlier
		// AnimatedOutfits read are stopped.
		foreach (var outfit in animatedOutfits)
		{
			outfit.Animator.enabled = false;
		}
	}

	public void SetIdleFXState(bool active)
	{
		if (idleFx != null)
		{
			idleFx.SetActive(active);
		}
	}

	/// <summary>
	/// A negative gunIndex plays the effect on every gun; otherwise it indexes guns directly and
	/// must be below its length.
	/// </summary>
	public void PlayShootVfx(int gunIndex = -1)
	{
		if (gunIndex >= 0)
		{
			guns[gunIndex].PlayShootVfx();
		}
		else
		{
			foreach (var gun in guns)
			{
				gun.PlayShootVfx();
			}
		}
	}

	/// <summary>
	/// Shows outfits whose visibility flags overlap the mask and hides all others, so one call
	/// fully decides which outfits are visible.
	/// </summary>
	public void ShowOutfits(Outfit.OutfitVisibility visibility)
	{
		foreach (var outfit in Outfits)
		{
			if ((outfit.Visibility & visibility) != 0)
			{
				outfit.Show();
			}
			else
			{
				outfit.Hide();
			}
		}
	}

	/// <summary>
	/// The outfit views always follow state; the buddy mesh is toggled only when asked.
	/// </summary>
	private void ChangeOutfitViewState(bool state, bool includeBuddyMesh)
	{
		IsOutfitViewVisible = state;

		if (includeBuddyMesh)
		{
			BuddyMesh.SetActive(state);
		}
	}
}
