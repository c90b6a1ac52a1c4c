/*
 * Setting ShopItemInfo redraws the cell through UpdateShopInfoData, which fills the labels, the
 * price and the button state. Subclasses override those steps one by one. A buy button click goes
 * through onBuy to OnBuyButtonClicked, and the cell redraws only after a purchase that went
 * through. The click listener is attached only while the cell is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shop cell showing one ShopItem: its title, amount, description and price; the buy button tries to
/// buy it. The spinner (syncSprite) turns while a store price is awaited.
/// </summary>
public class GUIShopItem : GUIControl
{
	[SerializeField]
	protected Button buyButton;
	[SerializeField]
	protected Image syncSprite;
	[SerializeField]
	private TweenRotation syncTween;
	[SerializeField]
	protected PriceWithIcon price;
	[SerializeField]
	protected Text titleLabel;
	[SerializeField]
	protected Text amountLabel;
	[SerializeField]
	protected Text descriptionLabel;

	/// <summary>
	/// Null until ShopItemInfo is set. UpdatePrice reads it without a null check, so it must only
	/// run once an item is set.
	/// </summary>
	protected ShopItem shopItemInfo;

	public ShopItem ShopItemInfo
	{
		get { return shopItemInfo; }
		set
		{
			shopItemInfo = value;
			UpdateShopInfoData();
		}
	}

	public GameObject BuyButton
	{
		get { return buyButton.gameObject; }
	}

	/// <summary>
	/// True once a price has been shown.
	/// </summary>
	public bool GetPrice { get; private set; }

	protected TweenRotation SyncTween
	{
		get { return syncTween; }
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Added here and removed in OnDisable, so a disabled cell ignores clicks and enabling it
		// again does not add a second listener.
		buyButton.onClick.AddListener(onBuy);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		buyButton.onClick.RemoveListener(onBuy);
	}

	protected void onBuy()
	{
		OnBuyButtonClicked(buyButton.gameObject);
	}

	protected virtual void OnBuyButtonClicked(GameObject obj)
	{
		// The && checks stop at the first false, so TryBuy runs only for a non-null item that
		// CanBuy allows.
		if (shopItemInfo != null && shopItemInfo.CanBuy && shopItemInfo.TryBuy())
		{
			UpdateShopInfoData();
		}
	}

	protected virtual void HandleOnItemPurchased(StoreKitShopItem item)
	{
		// Whether a store purchase succeeds or fails, only the button's pressable state is checked
		// again.
		UpdateButtonState();
	}

	protected virtual void HandleOnItemPurchaseFailed(StoreKitShopItem item)
	{
		UpdateButtonState();
	}

	public virtual void UpdateButtonState()
	{
		buyButton.interactable = shopItemInfo != null && shopItemInfo.CanBuy;
	}

	protected virtual void UpdateShopInfoData()
	{
		if (shopItemInfo == null)
		{
			return;
		}
		// Links the item back to this cell before anything is drawn.
		shopItemInfo.GUIItem = this;
		titleLabel.text = LocalisationManager.Instance.GetTextByKey(shopItemInfo.ShopTitle);
		amountLabel.text = shopItemInfo.Quantity.ToString();
		UpdateDescription();
		UpdatePrice(false);
		UpdateButtonState();
	}

	/// <summary>
	/// The in-game price with its currency icon.
	/// </summary>
	protected virtual void UpdatePrice(bool useLargeIcon = false)
	{
		price.IsIconHidden = false;
		price.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency,
			shopItemInfo.InGameCurrencyType == InGameCurrencyType.Gems ? ShopItem.GEMS_ICON_NAME : ShopItem.COINS_ICON_NAME);
		// F0 drops the decimals, so a discounted price of 12.4 is shown as "12".
		price.SetPrice(shopItemInfo.DiscountedPrice.ToString("F0"), false);
		GetPrice = true;
	}

	public void UpdatePrice2()
	{
		// A parameterless way for outside callers to redraw the price with the small icon.
		UpdatePrice(false);
	}

	public virtual void UpdateDescription()
	{
		if (shopItemInfo != null)
		{
			descriptionLabel.text = shopItemInfo.ShopDescription;
		}
	}
}
