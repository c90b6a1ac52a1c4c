/// <summary>
/// A pack of coins sold through the store; it gives its Quantity of coins.
/// </summary>
public class CoinShopItem : StoreKitShopItem
{
	public override string DiscountReward
	{
		get { return "{\"ci\":{\"" + InGameCurrencyType.Coins + "\":" + Quantity + "}}"; }
	}
}
