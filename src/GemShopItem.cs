/// <summary>
/// A pack of gems sold through the store; it gives its Quantity of gems.
/// </summary>
public class GemShopItem : StoreKitShopItem
{
	public override string DiscountReward
	{
		get { return "{\"ci\":{\"" + InGameCurrencyType.Gems + "\":" + Quantity + "}}"; }
	}
}
