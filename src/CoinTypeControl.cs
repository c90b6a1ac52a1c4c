using UnityEngine;

/// <summary>
/// What each kind of coin on the track is worth; the double-coins purchase doubles them all, and a
/// treasure chest is worth more with a weapon that multiplies chest coins.
/// </summary>
public static class CoinTypeControl
{
	public enum CoinType
	{
		Simple,
		Big,
		TreasureChest
	}

	private const int SIMPLE_VALUE = 1;
	private const int BIG_VALUE = 5;
	private const int TREASURE_CHEST_VALUE = 20;

	public static int ValueByType(CoinType type)
	{
		int value = SIMPLE_VALUE;
		switch (type)
		{
		case CoinType.Big:
			value = BIG_VALUE;
			break;
		case CoinType.TreasureChest:
			value = TREASURE_CHEST_VALUE;
			ITreasureChestCoinsMultiplier weapon = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;
			if (weapon.IsTreasureChestCoinsMultiplierEnabled)
			{
				value = Mathf.RoundToInt(value * weapon.TreasureChestCoinsMultiplier);
			}
			break;
		}
		DoubleCoinsShopItem doubleCoins = (DoubleCoinsShopItem)ShopManager.Instance.AvailibleInApps.Find(x => x is DoubleCoinsShopItem);
		return doubleCoins != null ? value * doubleCoins.Multiplier : value;
	}
}
