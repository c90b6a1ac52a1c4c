/*
 * Binds the energy purchases to this screen's child shop item widgets once, on Start, in reverse
 * purchase order.
 */
using UnityEngine;

/// <summary>
/// Shop energy screen.
/// </summary>
public class EnergyUI : BaseUI
{
    private bool isSetShopInfo;
    GUIShopItem[] shopItemS;
    void Start()
    {
        if (!isSetShopInfo)
        {
            isSetShopInfo = true;
            shopItemS = this.GetComponentsInChildren<GUIShopItem>();

            var shopItem = SingletonMonoBehaviour<ShopManager>.Instance.EnergyPurchases;
            // After the reverse the first child widget shows the last energy purchase, and each
            // child needs a purchase at its own index.
            shopItem.Reverse();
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
    }
}
