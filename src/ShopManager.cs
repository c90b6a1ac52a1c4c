/*
 * Builds the shop's item lists from prefabs under Resources/Shop when it wakes, with each currency
 * pack priced by its position. Rates and bonus fractions are read from remote store data on every
 * access. Coin packs, gem packs and the in-app items form the list that hears of product info and
 * restores. Purchases go through LLStoreManager, and pending reward records in SwrveActionManager
 * are cleared when a reward is handed out.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The shop's items (Resources/Shop/*), the currency rates that size the packs, and purchases of store
/// products through LLStoreManager.
/// </summary>
public class ShopManager : SingletonMonoBehaviour<ShopManager>
{
	/// <summary>
	/// Results passed to RestorePurchasesEvent and RedeemCodeEvent listeners.
	/// </summary>
	private const string SUCCESS = "success";
	private const string FAIL = "fail";

	/// <summary>
	/// Fallback rates given to SwrveCustomResourceManager.GetValue for when the store data has no
	/// value.
	/// </summary>
	private const int DEFAULT_COINS_PER_BUX = 500;
	private const int DEFAULT_GEMS_PER_BUX = 10;
	private const int DEFAULT_ENERGY_PER_BUX = 10;
	private const float DEFAULT_ADDITIONAL_BONUS_PERCENT = 0.1f;

	public static event Action<string> RedeemCodeEvent;
	public static event Action<string> RestorePurchasesEvent;

	/// <summary>
	/// Set once CallBackProductInfoFromLocal has run; nothing here resets it.
	/// </summary>
	public static bool GetProductInfo { get; private set; }

	/// <summary>
	/// Filled in Awake, and null until then.
	/// </summary>
	private List<ShopItem> itemsPurchases;
	private List<ShopItem> coinsPurchases;
	private List<ShopItem> gemsPurchases;
	private List<ShopItem> energyPurchases;
	private List<ShopItem> inGameItems;
	private List<StoreKitShopItem> availibleInApps;

	public List<ShopItem> ItemsPurchases
	{
		get { return itemsPurchases; }
	}

	public List<ShopItem> CoinsPurchases
	{
		get { return coinsPurchases; }
	}

	public List<ShopItem> GemsPurchases
	{
		get { return gemsPurchases; }
	}

	public List<ShopItem> EnergyPurchases
	{
		get { return energyPurchases; }
	}

	public List<StoreKitShopItem> AvailibleInApps
	{
		get { return availibleInApps; }
	}

	public List<StoreKitShopItem> AvailableCoins
	{
		// Every coin pack must be a StoreKitShopItem or the cast throws; a new filtered list is
		// returned on each call.
		get { return coinsPurchases.ConvertAll(x => (StoreKitShopItem)x).FindAll(x => x.Availible); }
	}

	public List<StoreKitShopItem> AvailableGems
	{
		get { return gemsPurchases.ConvertAll(x => (StoreKitShopItem)x).FindAll(x => x.Availible); }
	}

	public ShopItem GenericIngameShopItem
	{
		// Find returns the first matching in-game item, or null when there is none.
		get { return inGameItems.Find(x => x is GenericShopItem); }
	}

	public ShopItem AmmoShopItem
	{
		get { return inGameItems.Find(x => x is AmmoShopItem); }
	}

	public ShopItem AirStrikeShopItem
	{
		get { return inGameItems.Find(x => x is AirStrikeShopItem); }
	}

	public ShopItem GoldenRushShopItem
	{
		get { return inGameItems.Find(x => x is GoldenRushShopItem); }
	}

	public ShopItem MagnetShopItem
	{
		get { return inGameItems.Find(x => x is MagnetShopItem); }
	}

	public SaveMeShopItem SaveMeShopItem
	{
		// A missing item gives null, which the cast passes through.
		get { return (SaveMeShopItem)inGameItems.Find(x => x is SaveMeShopItem); }
	}

	public int CoinsPerBux
	{
		get { return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.STORE_DATA_KEY, SwrveCustomResourceManager.COINS_PER_BUX, DEFAULT_COINS_PER_BUX); }
	}

	public int GemsPerBux
	{
		get { return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.STORE_DATA_KEY, SwrveCustomResourceManager.GEMS_PER_BUX, DEFAULT_GEMS_PER_BUX); }
	}

	public int EnergyPerBux
	{
		get { return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.STORE_DATA_KEY, SwrveCustomResourceManager.ENERGY_PER_BUX, DEFAULT_ENERGY_PER_BUX); }
	}

	/// <summary>
	/// The free part of each later pack, as a fraction per position: 0.1 gives the second pack 10% more.
	/// </summary>
	public float AdditionalCoinsBonusPercent
	{
		get { return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.STORE_DATA_KEY, SwrveCustomResourceManager.SECOND_COINS_ITEM, DEFAULT_ADDITIONAL_BONUS_PERCENT); }
	}

	public float AdditionalGemsBonusPercent
	{
		// Gems and energy read their own keys but share the same default fraction.
		get { return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.STORE_DATA_KEY, SwrveCustomResourceManager.SECOND_GEMS_ITEM, DEFAULT_ADDITIONAL_BONUS_PERCENT); }
	}

	public float AdditionalEnergyBonusPercent
	{
		get { return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.STORE_DATA_KEY, SwrveCustomResourceManager.SECOND_ENERGY_ITEM, DEFAULT_ADDITIONAL_BONUS_PERCENT); }
	}

	protected override void Awake()
	{
		base.Awake();
		// Packs are created before availibleInApps, which reuses those same objects.
		itemsPurchases = PrefabData.Create<ShopItem>(transform, "Shop/items");
		coinsPurchases = CreatePacks("Shop/coins", ShopItemsType.Coins);
		gemsPurchases = CreatePacks("Shop/gems", ShopItemsType.Gems);
		energyPurchases = CreatePacks("Shop/energy", ShopItemsType.Energy);
		inGameItems = PrefabData.Create<ShopItem>(transform, "Shop/ingame");

		// Order is coin packs, gem packs, then Shop/inapps; energy packs are left out, so they get
		// no product info or restore here.
		availibleInApps = new List<StoreKitShopItem>();
		foreach (ShopItem item in coinsPurchases)
		{
			availibleInApps.Add((StoreKitShopItem)item);
		}
		foreach (ShopItem item in gemsPurchases)
		{
			availibleInApps.Add((StoreKitShopItem)item);
		}
		availibleInApps.AddRange(PrefabData.Create<StoreKitShopItem>(transform, "Shop/inapps"));
	}

	private List<ShopItem> CreatePacks(string path, ShopItemsType type)
	{
		List<ShopItem> packs = PrefabData.Create<ShopItem>(transform, path);
		for (int i = 0; i < packs.Count; i++)
		{
			// Each pack gets its list index: the first is 0, the next 1, and so on.
			packs[i].UpdatePriceByShopPositionIndex(i, type);
		}
		return packs;
	}

	public ShopItem GetShopItemForAbility(AbilityType ability)
	{
		return itemsPurchases.Find(x =>
		{
			UpgradableShopItem item = x as UpgradableShopItem;
			// Only items tied to no booster count, and the first one with the ability wins.
			return item != null && item.ConnectedBooster == BoosterType.None && item.ConnectedAbility != null && item.ConnectedAbility.Type == ability;
		});
	}

	public ShopItem GetShopItemForBooster(BoosterType booster)
	{
		// Passing BoosterType.None returns the first upgradable item tied to no booster.
		return itemsPurchases.Find(x => x is UpgradableShopItem && ((UpgradableShopItem)x).ConnectedBooster == booster);
	}

	public LLStoreProduct StoreProduct(string purchaseID)
	{
		string json = LLStoreManager.GetProductJSONWithID(purchaseID);
		// No product JSON gives null; nothing is cached, so each call asks the store again.
		return json == null ? null : MiniJSON.Json.Deserialize<LLStoreProduct>(json);
	}

	/// <summary>
	/// Product data comes from the store's local list; every in-app item hears of its price.
	/// </summary>
	public void CallBackProductInfoFromLocal()
	{
		GetProductInfo = true;
		foreach (StoreKitShopItem item in availibleInApps)
		{
			// Availability is set before UpdatePrice, which runs for every in-app item either way.
			item.IsDataReceived = LLStoreManager.IsProductAvailable(item.PurchaseID);
			item.UpdatePrice();
		}
	}

	/// <summary>
	/// Asks the store for the product. Paid: the item completes with the given reward JSON (or its own
	/// default when there is none) and its pending reward record is cleared. Unpaid: the item fails.
	/// </summary>
	public void PurchaseProduct(StoreKitShopItem item, int quantity, string reward)
	{
		LLStoreManager.PurchaseProduct(item.PurchaseID, (productID, paid) =>
		{
			if (paid)
			{
				// The pending record goes before the reward is given, so CheckForNotReceivedItems
				// will not give it again.
				RemoveRewardRecord(item);
				item.OnStoreKitPurchaseComplete(string.IsNullOrEmpty(reward) ? null : JsonConvert.DeserializeObject<SwrveReward>(reward));
			}
			else
			{
				item.OnPurchaseFailed();
			}
		});
	}

	/// <summary>
	/// Rewards recorded for a store purchase that the store has on record as bought are handed out now.
	/// </summary>
	public void CheckForNotReceivedItems()
	{
		List<string> bought = LLStoreManager.RestoreCompletedTransactions();
		// A snapshot is walked, so records can be removed while the loop runs.
		foreach (RewardRecord record in SingletonMonoBehaviour<SwrveActionManager>.Instance.Purchases.ToArray())
		{
			// Records match an in-app item by ShopItemID; unmatched or unbought records stay
			// pending.
			StoreKitShopItem item = availibleInApps.Find(x => x.ShopItemID == record.key);
			if (item != null && bought.Contains(item.PurchaseID))
			{
				SingletonMonoBehaviour<SwrveActionManager>.Instance.RemoveRecivedReward(record);
				item.OnStoreKitPurchaseComplete(JsonConvert.DeserializeObject<SwrveReward>(record.value));
			}
		}
	}

	/// <summary>
	/// One-time store items the store has on record as bought are given again.
	/// </summary>
	public void RestorePurchases()
	{
		List<string> bought = LLStoreManager.RestoreCompletedTransactions();
		foreach (StoreKitShopItem item in availibleInApps)
		{
			// Only items with a default reward are given again, and from that default, not from
			// any record.
			if (!string.IsNullOrEmpty(item.DefaultReward) && bought.Contains(item.PurchaseID))
			{
				JsonConvert.DeserializeObject<SwrveReward>(item.DefaultReward).GetReward();
			}
		}
		if (RestorePurchasesEvent != null)
		{
			// SUCCESS is reported whatever was found.
			RestorePurchasesEvent(SUCCESS);
		}
	}

	public void RedeemItem(string code)
	{
		// LLStoreManager's true or false maps to the success or fail string.
		string result = LLStoreManager.RedeemCode(code) ? SUCCESS : FAIL;
		if (RedeemCodeEvent != null)
		{
			RedeemCodeEvent(result);
		}
	}

	private static void RemoveRewardRecord(ShopItem item)
	{
		// Only the first record with the item's ID is removed.
		RewardRecord record = SingletonMonoBehaviour<SwrveActionManager>.Instance.Purchases.Find(x => x.key == item.ShopItemID);
		if (record != null)
		{
			SingletonMonoBehaviour<SwrveActionManager>.Instance.RemoveRecivedReward(record);
		}
	}
}
