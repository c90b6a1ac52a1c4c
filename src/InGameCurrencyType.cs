// Perks and hints name the same currencies CurrencyType.
global using CurrencyType = InGameCurrencyType;

/// <summary>
/// Stored as a number in the price tables ("amount,currency"), so 0 is coins and 1 is gems.
/// </summary>
public enum InGameCurrencyType
{
	Coins = 0,
	Gems = 1
}
