using UnityEngine;

/// <summary>
/// Price tiers as the price tables name them (TextParserManager.GetPriceTierByKey).
/// </summary>
public static class PriceTierManager
{
	public class PriceTier : PriceAmount
	{
		public PriceTier(int amount, InGameCurrencyType currency) : base(amount, currency)
		{
		}

		/// <summary>
		/// The same tier lowered by a percent, rounded to the nearest whole amount: 500 at 20 gives 400.
		/// </summary>
		public PriceTier PriceTierWithSale(int salePercent)
		{
			return new PriceTier(Mathf.RoundToInt(CurrencyAmoount * (100 - salePercent) / 100f), Currency);
		}
	}
}
