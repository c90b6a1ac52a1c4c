using UnityEngine;

/// <summary>
/// Price tiers as the price tables name them (TextParserManager.GetPriceTierByKey).
/// </summary>
public static class PriceTierManager
{
	public class PriceTier : IPriceComponent
	{
		private int amount;
		private InGameCurrencyType currency;

		public PriceTier(int amount, InGameCurrencyType currency)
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

		/// <summary>
		/// The same tier lowered by a percent, rounded to the nearest whole amount: 500 at 20 gives 400.
		/// </summary>
		public PriceTier PriceTierWithSale(int salePercent)
		{
			return new PriceTier(Mathf.RoundToInt(amount * (100 - salePercent) / 100f), currency);
		}
	}
}
