using System;

/// <summary>
/// A real-money price: the text names the store item (its ShopItemID) whose store product is sold.
/// </summary>
public class PriceDataReal : PriceData
{
	private string storeKey;

	public PriceDataReal(string storeKey)
	{
		this.storeKey = storeKey;
	}

	private StoreKitShopItem StoreItem
	{
		get { return ShopManager.Instance.AvailibleInApps.Find(x => x.ShopItemID == storeKey); }
	}

	public override void PreBuyAction(Gun gun, Action<StoreKitShopItem> buyAction, Action upgradeAction)
	{
		StoreKitShopItem item = StoreItem;
		if (item != null)
		{
			buyAction(item);
		}
	}

	/// <summary>
	/// Starts the store purchase; its answer comes later through the item's events.
	/// </summary>
	public override bool BuyProduct()
	{
		StoreKitShopItem item = StoreItem;
		if (item != null)
		{
			item.TryBuy();
		}
		return false;
	}

	public override string PriceIcon
	{
		get { return string.Empty; }
	}

	public override string PriceOfferIcon
	{
		get { return string.Empty; }
	}

	public override string PriceString
	{
		get
		{
			StoreKitShopItem item = StoreItem;
			return item != null ? item.StoreKitPrice : string.Empty;
		}
	}

	public override bool IsPriceEnough
	{
		get { return true; }
	}

	public override bool IsAvailableProductPriceToShow
	{
		get { return !string.IsNullOrEmpty(PriceString); }
	}

	public override float PriceInCurrency
	{
		get { return 0f; }
	}

	public override PriceData PriceDataWithSaleState(GunSaleState saleState)
	{
		return null;
	}
}
