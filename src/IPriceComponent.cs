/// <summary>
/// Something with a price: its amount in one in-game currency.
/// </summary>
public interface IPriceComponent
{
	InGameCurrencyType Currency { get; }

	int CurrencyAmoount { get; }
}
