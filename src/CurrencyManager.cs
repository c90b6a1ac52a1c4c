/// <summary>
/// Holds the currency kinds that achievements pay out in.
/// </summary>
public static class CurrencyManager
{
	public enum Currency
	{
		Coins,
		Gems
	}
}
