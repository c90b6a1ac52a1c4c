/*
 * Builds the coins shop list once, on Start. Every serialized widget is hidden, each coins
 * purchase gets a coin-denominated price, and purchases are bound to widgets by index, cloning the
 * first widget when the serialized ones run out.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Shop coins screen.
/// </summary>
public class CoinsUI : BaseUI
{
    bool isSetShopInfo;
    [SerializeField] List<GUIShopItem> shopItemS;
    public override void Open(bool isClosePreScreen)
    {
        base.Open(isClosePreScreen);
    }
    void Start()
    {
        InitInfo();
    }

    private void InitInfo()
    {
        if (!isSetShopInfo)
        {
            isSetShopInfo = true;
            for (int i = 0; i < shopItemS.Count; i++)
            {
                // Hiding every widget first leaves any widget beyond the purchase count inactive.
                Utils.SetActive(shopItemS[i].gameObject, false);
            }
            var shopItem = SingletonMonoBehaviour<ShopManager>.Instance.CoinsPurchases;
            shopItem.ForEach(item => item.UpdatePriceAmount(new PriceAmount(item.Price, InGameCurrencyType.Coins)));

            for (int i = 0, length = shopItem.Count; i < length; i++)
            {
                if (i >= shopItemS.Count)
                {
                    // The clone shares the first widget's parent, so it joins the same layout.
                    // With 3 serialized widgets and 5 purchases, clones fill indices 3 and 4. At
                    // least one serialized widget is required.
                    GUIShopItem temp = Utils.GetIns(shopItemS[0].gameObject, shopItemS[0].transform.parent).GetComponent<GUIShopItem>();
                    shopItemS.Add(temp);
                }
                shopItemS[i].ShopItemInfo = shopItem[i];
                Utils.SetActive(shopItemS[i].gameObject, true);
            }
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
