/// <summary>
/// A plain price: an amount in one currency.
/// </summary>
public class PriceAmount : IPriceComponent
{
	private int amount;
	private InGameCurrencyType currency;

	public PriceAmount(int amount, InGameCurrencyType currency)
	{
		this.amount = amount;
		this.currency = currency;
	}

	public InGameCurrencyType Currency
	{
		get { return currency; }
	}

	public int CurrencyAmoount
	{
		get { return amount; }
	}
}
