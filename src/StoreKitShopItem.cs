/*
 * Base for store-billed items. Price text comes from the product JSON that LLStoreManager returns
 * for the bundle-prefixed ID, and purchases go to ShopManager while IsGemsUI is set. Completion
 * and failure are reported through instance events after the base handling.
 */
using UnityEngine;

public class StoreKitShopItem : ShopItem {
	private string purchaseCompleteReceipt;

	public bool IsGemsUI = true;

	public event System.Action<StoreKitShopItem> OnItemPurchased;
	public event System.Action<StoreKitShopItem> OnItemPurchaseFailed;

	public event System.Action<StoreKitShopItem> OnPriceChanged;

	public bool IsDataReceived {
		get;
		set;
	}

	public virtual string PurchaseID {
		get {
			return BundlePrefixAbstract<BundlePrefixResources>.InAppPurchaseIDPrefix()+ShopItemID;
		}
	}

	public string PriceString {
		get {
			return StoreProduct != null ? StoreProduct.localizedPrice : string.Empty;
		}
	}

	public string PurchaseCompleteReceipt {
		get {
			return purchaseCompleteReceipt;
		}
		set {
			purchaseCompleteReceipt = value;
		}
	}

	public virtual string DefaultAction {
		get {
			return string.Empty;
		}
	}

	public virtual string DefaultReward {
		get {
			return string.Empty;
		}
	}

	public virtual string DiscountReward {
		get {
			return string.Empty;
		}
	}

	public override bool TryBuy() {
		// IsGemsUI starts true, so by default a purchase of one unit goes to ShopManager and the
		// base TryBuy is skipped.
		if (IsGemsUI) {
			ShopManager.Instance.PurchaseProduct(this, 1, null);
			return true;
		}

		return base.TryBuy();
	}

	public override bool CanBuy {
		get {
			return true;
		}
	}

	public string StoreKitPrice {
		get {
			return StoreProduct != null ? StoreProduct.localizedPrice : string.Empty;
		}
	}

	/// <summary>
	/// Parsed anew on each access, so PriceString and StoreKitPrice each reparse, and a null result
	/// gives an empty price string.
	/// </summary>
	private LLStoreProduct StoreProduct {
		get {
			return MiniJSON.Json.Deserialize<LLStoreProduct>(LLStoreManager.GetProductJSONWithID(PurchaseID));
		}
	}

	public virtual void UpdatePrice() {
		if (OnPriceChanged != null) {
			OnPriceChanged(this);
		}
	}

	/// <summary>
	/// Public entry point for the store callback; it forwards to the protected completion handler
	/// so subclass overrides run.
	/// </summary>
	public void OnStoreKitPurchaseComplete(SwrveReward reward) {
		OnPurchaseComplete(reward);
	}

	public override void OnPurchaseFailed() {
		base.OnPurchaseFailed();
		if (OnItemPurchaseFailed != null) {
			OnItemPurchaseFailed(this);
		}
	}

	protected override void OnPurchaseComplete(SwrveReward reward) {
		base.OnPurchaseComplete(reward);
		if (OnItemPurchased != null) {
			OnItemPurchased(this);
		}
	}
}
