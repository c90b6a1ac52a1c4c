using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hero's gun as the shop knows it. Level -1 is not bought, 0 bought, 1 to 5 the perks bought
/// (perk i is active from level i + 1). The price of the next level is the gun's price while it is
/// not bought, then the next perk's.
/// </summary>
public abstract class Gun : MonoBehaviour
{
	public const string PLAY_TIMES_WITH_GUN = "PlayTimesWithGun.";
	private const string SEEN_KEY = "GunSeen.";
	private const int MAX_LEVEL = 5;

	public static event Action<Gun> OnLevelUpgraded;

	[SerializeField]
	private GunID gunId;
	[SerializeField]
	private string gunName;
	[SerializeField]
	private string gunDescription;
	[SerializeField]
	private string rigPath;
	[SerializeField]
	private int price;
	[SerializeField]
	private InGameCurrencyType currency;
	[SerializeField]
	private bool isComingSoonGun;
	[SerializeField]
	private List<GunPerk> perks = new List<GunPerk>();

	public GunID GunId
	{
		get { return gunId; }
	}

	public string GunName
	{
		get { return gunName; }
	}

	public string GunDescription
	{
		get { return gunDescription; }
	}

	/// <summary>
	/// The prefab of the gun's hero.
	/// </summary>
	public string RigPath
	{
		get { return rigPath; }
	}

	public virtual MissionEventKey MissionEventId
	{
		get { return MissionEventKey.None; }
	}

	protected string GunParamsKey
	{
		get { return gunId.ToString(); }
	}

	protected List<GunPerk> GunPercs
	{
		get { return perks; }
	}

	public int Level
	{
		get { return SingletonMonoBehaviour<Profile>.Instance.GetWeaponLevel(gunId); }
		set { SingletonMonoBehaviour<Profile>.Instance.SetWeaponLevel(value, gunId); }
	}

	public bool IsBought
	{
		get { return Level >= 0; }
	}

	/// <summary>
	/// Lent for a run by an offer without being bought.
	/// </summary>
	public bool IsOfferMode { get; set; }

	public GunSaleState SaleState { get; set; }

	public bool IsComingSoonGun
	{
		get { return isComingSoonGun; }
	}

	public bool IsSee
	{
		get { return CustomPlayerPrefs.GetBool(SEEN_KEY + gunId); }
		set { CustomPlayerPrefs.SetBool(SEEN_KEY + gunId, value); }
	}

	/// <summary>
	/// Not bought, on sale and affordable now.
	/// </summary>
	public bool AvailibleForBuy
	{
		get { return !IsBought && !isComingSoonGun && GunPriceData.IsPriceEnough; }
	}

	/// <summary>
	/// The price of the next level; null when all perks are bought.
	/// </summary>
	public PriceData GunPriceData
	{
		get
		{
			if (!IsBought)
			{
				PriceData buyPrice = new PriceDataInGame(new PriceTierManager.PriceTier(price, currency));
				return buyPrice.PriceDataWithSaleState(SaleState) ?? buyPrice;
			}
			if (Level < perks.Count)
			{
				GunPerk perk = perks[Level];
				return new PriceDataInGame(new PriceTierManager.PriceTier(perk.Price, perk.Currency));
			}
			return null;
		}
	}

	public PriceAmount NextUpgradePriceAmount
	{
		get
		{
			if (!IsBought)
			{
				return new PriceAmount(price, currency);
			}
			GunPerk perk = GetPerkByGunLevel(Level);
			return new PriceAmount(perk.Price, perk.Currency);
		}
	}

	public GunPerk GetPerkByGunLevel(int level)
	{
		return perks[level];
	}

	/// <summary>
	/// Buys the next level when it can be paid; false when the gun is at the top level or the
	/// price is short (the buying screen of that currency is opened then).
	/// </summary>
	public bool TryToUpgradeLevel()
	{
		if (Level >= MAX_LEVEL || !GunPriceData.BuyProduct())
		{
			return false;
		}

		if (IsBought)
		{
			SaveServerLevelData(Level + 1, true);
		}
		else
		{
			GunPurchased();
		}

		if (OnLevelUpgraded != null)
		{
			OnLevelUpgraded(this);
		}
		return true;
	}

	/// <summary>
	/// Owns the gun (at level 0 unless it has one); the purchase item, if any, is not needed.
	/// </summary>
	public void GunPurchased(StoreKitShopItem item = null)
	{
		IsOfferMode = false;
		SaveServerLevelData(Mathf.Max(Level, 0), true);
	}

	public void SaveServerLevelData(int level, bool saveImmediately)
	{
		Level = level;
		if (saveImmediately)
		{
			CustomPlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Back to the shop's first state: not bought, not seen, not on sale or offer.
	/// </summary>
	public void InitData()
	{
		Level = -1;
		IsSee = false;
		SaleState = GunSaleState.NoneSale;
		IsOfferMode = false;
	}
}
