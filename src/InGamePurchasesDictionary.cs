/*
 * Maps purchase types to button infos through two parallel lists kept in step by index; lookup
 * searches keys linearly.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The in-run buy button's purchases by type, as set on the button.
/// </summary>
[Serializable]
public class InGamePurchasesDictionary
{
	private const float DEFAULT_TIMEOUT = 5f;

	/// <summary>
	/// Key i pairs with values[i], so both lists need matching order and length.
	/// </summary>
	public List<InGamePurchaseType> keys = new List<InGamePurchaseType>
	{
		InGamePurchaseType.Ammo, InGamePurchaseType.Airstrike, InGamePurchaseType.GoldenRush, InGamePurchaseType.Magnet
	};
	public List<InGamePurchaseInfo> values = new List<InGamePurchaseInfo>
	{
		new InGamePurchaseInfo("ammo", DEFAULT_TIMEOUT),
		new InGamePurchaseInfo("airstrike", DEFAULT_TIMEOUT),
		new InGamePurchaseInfo("goldenrush", DEFAULT_TIMEOUT),
		new InGamePurchaseInfo("magnet", DEFAULT_TIMEOUT)
	};

	public bool TryGetValue(InGamePurchaseType type, out InGamePurchaseInfo info)
	{
		int index = keys.IndexOf(type);
		// None, absent by default, yields a null info and false.
		info = index >= 0 ? values[index] : null;
		return index >= 0;
	}
}
