/*
 * Fills the bonus shop's upgradable item widgets from the shop manager's item purchases once, on
 * Start. UpdateUI requests all product info and falls back to locally stored info when
 * ShopManager.GetProductInfo is false.
 */
using UnityEngine;

/// <summary>
/// Shop bonus screen.
/// </summary>
public class BonusesUI : BaseUI
{
    private bool isSetShopInfo;
    GUIShopItem[] shopItemS;

    void Start()
    {
        if (!isSetShopInfo)
        {
            isSetShopInfo = true;
            shopItemS = this.GetComponentsInChildren<GUIUpgradableShopItem>();
            Debug.Log(shopItemS.Length);
            Debug.Log(SingletonMonoBehaviour<ShopManager>.Instance.ItemsPurchases.Count);

            var shopItem = SingletonMonoBehaviour<ShopManager>.Instance.ItemsPurchases;
               
                // Each child widget takes the purchase at its own index, so the purchase list
                // needs at least as many entries as there are child widgets.
                for (int i = 0; i < shopItemS.Length; i++)
                    shopItemS[i].ShopItemInfo = shopItem[i];
        }
    }

    private void ClosePopup(GameObject obj)
    {
        UIManager.Instance.GetPreWindow().Open(true);
    }

    public override void UpdateUI()
    {
        SkyNet.GetProductInfoAll();
        if (!ShopManager.GetProductInfo)
        {
            SingletonMonoBehaviour<ShopManager>.Instance.CallBackProductInfoFromLocal();
        }
    }
}
