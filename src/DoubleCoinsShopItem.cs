/*
 * An in-app purchase that doubles coins once bought. The bought flag lives in CustomPlayerPrefs,
 * Multiplier reads 2 or 1 from it, and CanBuy turns false afterwards. TryBuy hands a serialized
 * buyreal action to SwrveActionManager, and on completion the flag is set and shop data is saved.
 */
using System.Collections.Generic;

public class DoubleCoinsShopItem : StoreKitShopItem {
	public static string DOUBLE_COINS_KEY = "doubleCoins";
	public static string DEFAULT_SHOP_ITEM_ID = "dblc.m";

	public static bool IsBought {
		get {
			return CustomPlayerPrefs.GetBool(DOUBLE_COINS_KEY);
		}
		set {
			CustomPlayerPrefs.SetBool(DOUBLE_COINS_KEY, value, true);
		}
	}

    public override string PurchaseID
    {
        get
        {
            return BundlePrefixAbstract<BundlePrefixResources>.InAppPurchaseIDPrefix() + ShopItemID;
        }
    }

	public int Multiplier {
		get { return IsBought ? 2 : 1; }
	}

	public override bool CanBuy {
		get {
			return !IsBought && base.CanBuy;
		}
	}

	public override string DefaultAction {
		get {
			return MiniJSON.Json.Serialize(
				new SwrveCustomAction(
					SwrveActionManager.ActionType.buyreal.ToDescription(), 
					new Dictionary<string, string> {
						{SwrveActionManager.ActionParams.storekey.ToDescription(), ShopItemID},
						{SwrveActionManager.ActionParams.reward.ToDescription(), DefaultReward}
					}
				)
			);
		}
	}

	public override string DefaultReward {
		get {
			// Produces {"nci":["doubleCoins"]}, and the discount reward below is identical.
			return "{\"nci\":[\"" + DOUBLE_COINS_KEY + "\"]}";
		}
	}

	public override string DiscountReward {
		get {
			return "{\"nci\":[\"" + DOUBLE_COINS_KEY + "\"]}";
		}
	}

	#region -------------Public methods
	public static ShopItem GetDoubleCoins() {
		// Finds the item with the default ID among the available in-apps. It then reads a
		// two-entry list from the Swrve store data, whose default is that item's ID and its
		// current availability as "1" or "0".
		ShopItem i = ShopManager.Instance.AvailibleInApps.Find(x => x.ShopItemID.Equals(DEFAULT_SHOP_ITEM_ID));
		List<string> doubleCoins = SwrveCustomResourceManager.GetTList<string>(SwrveCustomResourceManager.STORE_DATA_KEY,
		                                                                       SwrveCustomResourceManager.DOUBLE_COINS,
		                                                                       new List<string> {
			i.ShopItemID,
			i.Availible ? "1" : "0"
		});

		int coinsAvailible;
		// Entry 1 decides availability: only a parsed value of 1 keeps the item available, and
		// text that fails to parse leaves 0 and marks it unavailable.
		int.TryParse(doubleCoins[1], out coinsAvailible);
		if (coinsAvailible == 1) {
			i = SetDoubleCoinsPurchaseParams(doubleCoins[0], i);
			i.Availible = true;
		} else {
			i.Availible = false;
		}
		return i;
	}

	private static ShopItem SetDoubleCoinsPurchaseParams(string withId, ShopItem defaultItem) {
		return defaultItem;
	}
	#endregion

	public override bool TryBuy() {
		if (!IsBought && CanBuy) {
			SingletonMonoBehaviour<SwrveActionManager>.Instance.PrepareAction(MiniJSON.Json.Deserialize<SwrveCustomAction>(DefaultAction));
			return true;
		}
		return false;
	}

	protected override void OnPurchaseComplete(SwrveReward reward) {
		base.OnPurchaseComplete(reward);
		IsBought = true;
		LLParseManagerOURS.Instance.SaveShopDataNum();
	}
}
