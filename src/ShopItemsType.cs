/// <summary>
/// Currency of a shop pack, passed on when packs are priced.
/// </summary>
public enum ShopItemsType
{
	Coins,
	Gems,
	Energy
}
