using System;

/// <summary>
/// What an outfit costs and how it is paid: in game currency (PriceDataInGame) or through the store
/// (PriceDataReal).
/// </summary>
public abstract class PriceData
{
	public abstract void PreBuyAction(Gun gun, Action<StoreKitShopItem> buyAction, Action upgradeAction);

	public abstract bool BuyProduct();

	public abstract string PriceIcon { get; }

	public abstract string PriceOfferIcon { get; }

	public abstract string PriceString { get; }

	public abstract bool IsPriceEnough { get; }

	public abstract bool IsAvailableProductPriceToShow { get; }

	public abstract float PriceInCurrency { get; }

	public abstract PriceData PriceDataWithSaleState(GunSaleState saleState);
}
