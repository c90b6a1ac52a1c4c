// Stand-in for the platform store plugin (the in-app billing service behind LLStoreManager): it knows the
// product list shipped in Resources/Store/products.json and answers every purchase UNPAID. Only a test's own
// call to SetPurchasePaid may make the next purchase of a product paid; the game never calls it.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public static class LLStoreManager
{
	private const string PRODUCTS_PATH = "Store/products";

	private static Dictionary<string, LLStoreProduct> products;
	private static HashSet<string> paidPurchases = new HashSet<string>();
	private static List<string> ownedProducts = new List<string>();

	private static Dictionary<string, LLStoreProduct> Products
	{
		get
		{
			if (products == null)
			{
				products = new Dictionary<string, LLStoreProduct>();
				TextAsset asset = Resources.Load<TextAsset>(PRODUCTS_PATH);
				if (asset != null)
				{
					foreach (LLStoreProduct product in JsonConvert.DeserializeObject<List<LLStoreProduct>>(asset.text))
					{
						products[product.productIdentifier] = product;
					}
				}
			}
			return products;
		}
	}

	/// <summary>
	/// Null when the store does not sell the product.
	/// </summary>
	public static string GetProductJSONWithID(string productID)
	{
		LLStoreProduct product;
		return Products.TryGetValue(productID, out product) ? JsonConvert.SerializeObject(product) : null;
	}

	public static bool IsProductAvailable(string productID)
	{
		return Products.ContainsKey(productID);
	}

	/// <summary>
	/// Answers with the product id and whether it was paid.
	/// </summary>
	public static void PurchaseProduct(string productID, Action<string, bool> onFinished)
	{
		bool paid = IsProductAvailable(productID) && paidPurchases.Remove(productID);
		if (paid && !ownedProducts.Contains(productID))
		{
			ownedProducts.Add(productID);
		}
		onFinished(productID, paid);
	}

	/// <summary>
	/// The products the store has on record as bought.
	/// </summary>
	public static List<string> RestoreCompletedTransactions()
	{
		return new List<string>(ownedProducts);
	}

	/// <summary>
	/// Gift codes are checked by the store's service, which the stand-in does not have: every code is refused.
	/// </summary>
	public static bool RedeemCode(string code)
	{
		return false;
	}

	/// <summary>
	/// Test-only: the next purchase of this product is answered paid.
	/// </summary>
	public static void SetPurchasePaid(string productID)
	{
		paidPurchases.Add(productID);
	}
}
