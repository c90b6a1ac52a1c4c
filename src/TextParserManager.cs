using System.Collections.Generic;

/// <summary>
/// Reads the server-set tables: prices by key, booster values, the most popular and best value packs,
/// node rewards and outfit sale percents.
/// </summary>
public class TextParserManager : SingletonMonoBehaviour<TextParserManager>
{
	private const string NO_VALUE = "";

	/// <summary>
	/// A price line is "amount,currency"; a missing one costs 0 gems.
	/// </summary>
	public PriceTierManager.PriceTier GetPriceTierByKey(string key)
	{
		return new PriceTierManager.PriceTier(
			SwrveCustomResourceManager.GetCurrencyValueByKey(SwrveCustomResourceManager.PRICES_DATA, key, 0),
			SwrveCustomResourceManager.GetCurrency(SwrveCustomResourceManager.PRICES_DATA, key, InGameCurrencyType.Gems));
	}

	/// <summary>
	/// The boost value at each level of the booster so named.
	/// </summary>
	public List<int> GetBoosterValues(string boosterName)
	{
		return SwrveCustomResourceManager.GetTList(SwrveCustomResourceManager.BOOSTER_RES_KEY, boosterName, new List<int> { 0 });
	}

	public List<string> GetMostPopularPurchases()
	{
		return SwrveCustomResourceManager.GetTList(SwrveCustomResourceManager.STORE_DATA_KEY, SwrveCustomResourceManager.MOST_POPULAR_PURCHASES, new List<string>());
	}

	public List<string> GetBestValuePurchases()
	{
		return SwrveCustomResourceManager.GetTList(SwrveCustomResourceManager.STORE_DATA_KEY, SwrveCustomResourceManager.BEST_VALUE_PURCHASES, new List<string>());
	}

	/// <summary>
	/// The reward JSON of the map node so named.
	/// </summary>
	public string GetNodeRewardsData(string nodeName)
	{
		return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.NODE_REWADS_KEY, nodeName, NO_VALUE);
	}

	public int GetOutfitOfferSalePercent(int defaultPercent)
	{
		return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.GUN_GENERAL_RES_KEY, SwrveCustomResourceManager.GUN_OFFER_SALE_PERCENT_KEY, defaultPercent);
	}

	public int GetOutfitOfferSuperSalePercent(int defaultPercent)
	{
		return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.GUN_GENERAL_RES_KEY, SwrveCustomResourceManager.GUN_OFFER_SALE_SUPER_PERCENT_KEY, defaultPercent);
	}
}
