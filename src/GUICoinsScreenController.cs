using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bank screen of the older GUI: the shop items it lists, gathered each time it is shown.
/// </summary>
public class GUICoinsScreenController : MonoBehaviour
{
	protected readonly List<ShopItem> shopItems = new List<ShopItem>();

	protected virtual void OnEnable()
	{
		CollectShopItems();
	}

	protected virtual void CollectShopItems()
	{
		shopItems.Clear();
		foreach (ShopItem item in SingletonMonoBehaviour<ShopManager>.Instance.CoinsPurchases)
		{
			shopItems.Add(item);
		}
	}
}
