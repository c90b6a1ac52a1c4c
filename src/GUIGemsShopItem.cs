/*
 * Shop tile for a gem pack bought through the store. Its StoreKitShopItem events are hooked when
 * shop data is set and on enable, and unhooked on disable. The price panel stays hidden and clicks
 * are ignored until UpdatePrice finds a store product for the item's purchase ID and the item is
 * available; only then does UnLockBuy show the price and allow buying.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GUIGemsShopItem : GUIShopItem
{
    [SerializeField]
    private RectTransform rectPrice;

    /// <summary>
    /// Set only by UnLockBuy; nothing in this class clears it, so once a price has loaded, buying
    /// stays open for this tile.
    /// </summary>
    private bool isCanCheckBuy;

    public override void UpdateButtonState()
    {
    }

    private void UnLockBuy()
    {
        if (this.ShopItemInfo.Availible)
        {
            if (this.syncSprite != null)
            {
                this.syncSprite.gameObject.SetActive(false);
                this.SyncTween.enabled = false;
            }
            Utils.SetActive(this.rectPrice.gameObject, true);
            this.isCanCheckBuy = true;
        }
    }

    protected override void UpdateShopInfoData()
    {
        this.RegistAction(true);
        // Hidden until UnLockBuy shows it alongside a loaded price.
        Utils.SetActive(this.rectPrice.gameObject, false);
        base.UpdateShopInfoData();
    }

    protected override void UpdatePrice(bool useLargeIcon = false)
    {
        this.price.IsIconHidden = true;
        StoreKitShopItem storeKitShopItem = (StoreKitShopItem)this.shopItemInfo;
        LLStoreProduct lLStoreProduct = SingletonMonoBehaviour<ShopManager>.Instance.StoreProduct(storeKitShopItem.PurchaseID);
        if (lLStoreProduct != null)
        {
            this.price.SetPrice(lLStoreProduct.localizedPrice, false);
            this.UnLockBuy();
        }
    }

    protected override void OnBuyButtonClicked(GameObject obj)
    {
        if (this.isCanCheckBuy)
        {
            base.OnBuyButtonClicked(obj);
        }
    }

    private void HandleOnPriceChanged(StoreKitShopItem obj)
    {
        // This handler stays subscribed, so every store price update refreshes the label.
        this.UpdatePrice(false);
    }

    protected virtual void OnEnable()
    {
        base.OnEnable();
        this.RegistAction(true);
    }

    private void RegistAction(bool isRegist)
    {
        // Without shop data there is nothing to hook, so the call does nothing.
        if (this.shopItemInfo != null)
        {
            StoreKitShopItem storeKitShopItem = (StoreKitShopItem)this.shopItemInfo;
            if (isRegist)
            {
                storeKitShopItem.OnPriceChanged += new Action<StoreKitShopItem>(this.HandleOnPriceChanged);
                storeKitShopItem.OnItemPurchased += new Action<StoreKitShopItem>(this.HandleOnItemPurchased);
                storeKitShopItem.OnItemPurchaseFailed += new Action<StoreKitShopItem>(this.HandleOnItemPurchaseFailed);
            }
            else
            {
                storeKitShopItem.OnPriceChanged -= new Action<StoreKitShopItem>(this.HandleOnPriceChanged);
                storeKitShopItem.OnItemPurchased -= new Action<StoreKitShopItem>(this.HandleOnItemPurchased);
                storeKitShopItem.OnItemPurchaseFailed -= new Action<StoreKitShopItem>(this.HandleOnItemPurchaseFailed);
            }
        }
    }

    private void OnDisable()
    {
        // Detaches the onBuy listener from the UI Button before releasing the store events.
        this.buyButton.GetComponent<Button>().onClick.RemoveListener(new UnityAction(this.onBuy));
        this.RegistAction(false);
    }
}
