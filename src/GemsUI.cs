/*
 * A gems shop window that fills its item slots once from the shop manager's gem purchases. On
 * UpdateUI it requests product info and falls back to local data when ShopManager.GetProductInfo
 * is false.
 */
using UnityEngine;

public class GemsUI : BaseUI
{
	bool isSetShopInfo = false;

	[SerializeField]
	private GUIShopItem[] shopItemS = null;

	void Start()
	{
		if (!isSetShopInfo) {
			isSetShopInfo = true;

			var itemS = ShopManager.Instance.GemsPurchases;
			// The loop runs by slot count, so GemsPurchases needs at least as many entries as
			// there are slots.
			for (int i = 0; i < shopItemS.Length; ++i) {
				shopItemS [i].ShopItemInfo = itemS[i];
			}
		}
	}

	void ClosePopup(GameObject obj)
	{
		UIManager.Instance.GetPreWindow ().Open (true);
	}

	public override void UpdateUI()
	{
		SkyNet.GetProductInfoAll ();

		if (!ShopManager.GetProductInfo)
			ShopManager.Instance.CallBackProductInfoFromLocal ();
	}
}
