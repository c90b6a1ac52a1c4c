/*
 * Shows the one-off double-coins in-app purchase in the shop. Awake takes its entry from
 * ShopManager's in-app list, and the bought flag on DoubleCoinsShopItem decides whether the price,
 * buy button and bought text are shown; this is applied in OnEnable, in Show and after a purchase.
 * The store price arrives through a one-shot OnPriceChanged subscription, and until UpdatePrice
 * finds a store product the sync tween stays on and blocks buying. A purchase goes through the
 * base click handler, and HandleOnItemPurchased then switches the controls to the bought state and
 * plays a sound and voiceover.
 */
using System;
using UnityEngine;

public class GUIDoubleCoinsShopItem : GUIShopItem
{
    [SerializeField]
    private GameObject boughtText;

    [SerializeField]
    private GameObject buyButtonNode;

    /// <summary>
    /// Set by casting shopItemInfo in OnEnable; the price lookup and the purchase subscription both
    /// go through it.
    /// </summary>
    private StoreKitShopItem skShopItem;

    public void InitShopInfo()
    {
        this.ShopItemInfo = DoubleCoinsShopItem.GetDoubleCoins();
    }

    private void Awake()
    {
        // Picks the first in-app entry whose ShopItemID matches the double-coins default ID.
        this.shopItemInfo = SingletonMonoBehaviour<ShopManager>.Instance.AvailibleInApps.Find((StoreKitShopItem x) => x.ShopItemID.Equals(DoubleCoinsShopItem.DEFAULT_SHOP_ITEM_ID));
        // While the item is unbought, the sync sprite stays visible until UnLockBuy hides it once
        // a store price is known.
        if (!DoubleCoinsShopItem.IsBought)
        {
            this.syncSprite.gameObject.SetActive(true);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        this.skShopItem = (StoreKitShopItem)this.shopItemInfo;
        if (DoubleCoinsShopItem.IsBought)
        {
            this.price.gameObject.SetActive(false);
            this.buyButtonNode.SetActive(false);
        }
        else
        {
            this.buyButtonNode.SetActive(true);
            // The handler removes itself on its first call, so each enable listens for a single
            // price change.
            this.skShopItem.OnPriceChanged += new Action<StoreKitShopItem>(this.HandleOnPriceChanged);
            this.UpdatePrice(false);
        }
        this.UpdateDescription();
    }

    private void HandleOnPriceChanged(StoreKitShopItem obj)
    {
        // Unsubscribing first makes this a one-shot handler for each enable.
        this.skShopItem.OnPriceChanged -= new Action<StoreKitShopItem>(this.HandleOnPriceChanged);
        SkyNet.GetProductInfoAll();
        this.UpdatePrice(false);
    }

    /// <summary>
    /// Left empty so the base class's button-state logic does not run for this item.
    /// </summary>
    public override void UpdateButtonState()
    {
    }

    protected override void UpdatePrice(bool useLargeIcon = false)
    {
        SkyNet.GetProductInfoAll();
        this.price.IsIconHidden = true;
        LLStoreProduct lLStoreProduct = SingletonMonoBehaviour<ShopManager>.Instance.StoreProduct(this.skShopItem.PurchaseID);
        // With no store product yet, the price is left as it was and SyncTween stays enabled, so
        // buying stays locked.
        if (lLStoreProduct != null)
        {
            this.price.gameObject.SetActive(true);
            this.price.SetPrice(lLStoreProduct.localizedPrice, false);
            this.UnLockBuy();
        }
    }

    private void UnLockBuy()
    {
        // Hiding the sync sprite and disabling SyncTween is what OnBuyButtonClicked checks before
        // it allows a purchase.
        if (this.ShopItemInfo.Availible && this.syncSprite != null)
        {
            this.syncSprite.gameObject.SetActive(false);
            this.SyncTween.enabled = false;
        }
    }

    protected override void OnBuyButtonClicked(GameObject obj)
    {
        if (DoubleCoinsShopItem.IsBought)
        {
            return;
        }
        // SyncTween still being enabled means no store price has been shown yet, so the click is
        // ignored.
        if (this.SyncTween.enabled)
        {
            return;
        }
        // Subscribed before the base handler starts the purchase, so the completion reaches
        // HandleOnItemPurchased.
        this.skShopItem.OnItemPurchased += new Action<StoreKitShopItem>(this.HandleOnItemPurchased);
        base.OnBuyButtonClicked(obj);
    }

    public override void UpdateDescription()
    {
        if (this.ShopItemInfo != null)
        {
            // The description is replaced with the localised double-coins text before the base
            // class displays it.
            this.ShopItemInfo.ShopDescription = LocalisationManager.Instance.GetTextByKey("gui.shopitem.item.doublecoins.desc");
            base.UpdateDescription();
        }
    }

    protected override void HandleOnItemPurchased(StoreKitShopItem item)
    {
        base.HandleOnItemPurchased(item);
        this.price.gameObject.SetActive(false);
        this.buyButtonNode.SetActive(false);
        this.boughtText.SetActive(true);
        SoundsManager.Play("BuyPowerUp");
        SingletonMonoBehaviour<VoiceoverManager>.Instance.Play("buy-upgrade", false);
    }

    public override void Show(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        base.Show(onFinished, immediately, delay, callInvokes);
        // Reapplied on every Show so the controls match the bought flag even if it changed while
        // the item was hidden.
        if (DoubleCoinsShopItem.IsBought)
        {
            this.price.gameObject.SetActive(false);
            this.boughtText.SetActive(true);
            this.buyButtonNode.SetActive(false);
        }
        else
        {
            this.price.gameObject.SetActive(true);
            this.boughtText.SetActive(false);
            this.buyButtonNode.SetActive(true);
        }
    }
}
