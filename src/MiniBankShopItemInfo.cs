/*
 * Serializable view model for one pack button in the double mini bank. UpdateForShopItem binds a
 * StoreKitShopItem: icon, title, quantity on a large or small label, currency icon, free-amount
 * hint, then the price. CheckSwrveAdditionalParams applies the badge and background color from
 * remote settings. The button stays locked behind a sync sprite until a price is shown, and then
 * ConfigurateButton(true) sets CanBuy. Gem packs take their price from the store, so they listen
 * for one OnPriceChanged and retry.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class MiniBankShopItemInfo
{
	[SerializeField]
	private Image syncSprite;
	[SerializeField]
	private Transform buttonContentRoot;
	[SerializeField]
	private Transform buttonBadge;
	[SerializeField]
	private UITweenRotation badgeTween;
	[SerializeField]
	private Button button;
	private TweenRotation syncTween;

	public Image icon;
	public Text itemName;

	public Text amountLabel;
	public Text amountLabelSmall;
	public Image currencyIcon;
	public Text freeAmount;
	public Text freeNumberAmount;
	public PriceWithIcon price;

	public StoreKitShopItem connectedShopItem;

	private string freeKey = "gui.shopitem.hints.free";

	private const string TASL_NAME_FIRSE = "reward_";

	private string COINS_ICON = "coins_48pt";
	private string COINS_ICON_SMALL = "coins_48pt";
	private string GEMS_ICON = "gems_48pt";
	private string GEMS_ICON_SMALL = "gems_48pt";

	private bool isCanBuy;

	public bool CanBuy {
		get {
			return isCanBuy;
		}
		set {
			isCanBuy = value;
		}
	}
	
	private TweenRotation SyncTween
	{
		get
		{
			if(syncTween == null)
			{
				syncTween = syncSprite.GetComponent<TweenRotation>();
			}
			
			return syncTween;
		}
	}

	/// <summary>
	/// Points to amountLabel or amountLabelSmall, chosen on each UpdateForShopItem call.
	/// </summary>
	private Text AmountLabel { get; set; }

	public Button Button
	{
		get
		{
			return this.button;
		}
	}

	private void UpdateAmountLabels(bool isMinimal = false)
	{
		AmountLabel = isMinimal == true ? amountLabelSmall : amountLabel;
	}

	public void CheckSwrveAdditionalParams(bool badgeOn, bool bounceOn, string backColor)
	{
		buttonBadge.gameObject.SetActive (badgeOn);

		if (badgeOn) {
			badgeTween.Play(true);
		}

		// backColor is a CSV line of 0..1 components such as "0.2,0.5,1", parsed with invariant
		// culture. A field that is not a number makes float.Parse throw. Fewer than three values
		// leave the color as it is, and values past the third are ignored.
		string[] backColorArray = CSVReader.SplitCsvLine (backColor);
		List<float> colorParas = new List<float>();
		foreach(string item in backColorArray)
		{
			colorParas.Add (float.Parse(item, System.Globalization.CultureInfo.InvariantCulture));
		}

		if (colorParas.Count >= 3) {
			Color color = new Color(colorParas[0],colorParas[1],colorParas[2]);
			button.image.color = color;
		}
	}
	
	public void UpdateForShopItem(StoreKitShopItem shopItem, bool isMinimal = false)
	{
		this.connectedShopItem = shopItem;
		
		// The sprite name is the fixed prefix followed by the item's IconName.
		this.icon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Task, TASL_NAME_FIRSE + shopItem.IconName);
		this.itemName.text = LocalisationManager.Instance.GetTextByKey(shopItem.ShopTitle);
		
		// The button is locked until UpdatePrice can show a price.
		ConfigurateButton (false);

		UpdateAmountLabels(isMinimal);

		this.AmountLabel.text = shopItem.Quantity.ToString();

		if(shopItem is GemShopItem)
		{
			this.currencyIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, isMinimal == true ? GEMS_ICON_SMALL : GEMS_ICON);
			// The IsGemsUI flag makes UpdatePrice use the store's localised price instead of
			// DiscountedPrice.
			connectedShopItem.IsGemsUI = true;
			connectedShopItem.OnPriceChanged += HandleOnPriceChanged;
		}
		else
		{
			this.currencyIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, isMinimal == true ? COINS_ICON_SMALL : COINS_ICON);
		}
		
		// The free hint appears only for a positive DefaultFreeAmount; otherwise both labels are
		// cleared.
		if(shopItem.DefaultFreeAmount > 0)
		{
			this.freeAmount.text = " " + LocalisationManager.Instance.GetTextByKey(freeKey);
			this.freeNumberAmount.text = shopItem.DefaultFreeAmount.ToString();
		}
		else
		{
			this.freeAmount.text = string.Empty;
			this.freeNumberAmount.text = string.Empty;
		}
		
		UpdatePrice(false);
	}
	
	protected void HandleOnPriceChanged(StoreKitShopItem obj)
	{
		// The handler removes itself, so each gem binding reacts to one price change.
		connectedShopItem.OnPriceChanged -= HandleOnPriceChanged;
		this.UpdatePrice(false);
	}
	
	protected void UpdatePrice(bool useLargeIcon = false)
	{
		// This check passes for any non-null item, because the field is already typed
		// StoreKitShopItem.
		if(connectedShopItem is StoreKitShopItem)
		{
			StoreKitShopItem storeKitShopItem = connectedShopItem;
			if(storeKitShopItem.IsGemsUI == true)
			{
				price.IsIconHidden = true;
				
				LLStoreProduct currPrice = SingletonMonoBehaviour<ShopManager>.Instance.StoreProduct(storeKitShopItem.PurchaseID);

				// If the store has no product for the PurchaseID yet, the button stays locked and
				// no price is set.
				if(currPrice != null)
				{
					this.price.SetPrice(currPrice.localizedPrice, false);
					ConfigurateButton(true);
				}

				return;
			}
		}

		price.IsIconHidden = false;
		if(this.connectedShopItem.InGameCurrencyType == InGameCurrencyType.Coins)
		{
			price.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "coins_48pt");
		}
		else if(this.connectedShopItem.InGameCurrencyType == InGameCurrencyType.Gems)
		{
			price.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "gems_48pt");
		}
		else
		{
			// Any currency other than coins or gems hides the price icon.
			Utils.SetActive(price.PriceIcon.gameObject,false);
		}
		// "F0" rounds to a whole number, so 49.6 shows as "50".
		price.SetPrice(this.connectedShopItem.DiscountedPrice.ToString("F0"), false);
		
		ConfigurateButton (true);
	}

	// unlock = true: you can buy the item
	public void ConfigurateButton(bool unLock = true)
	{
		if (syncSprite != null) 
		{
			TweenRotation tween = syncSprite.GetComponent<TweenRotation>();
			if(tween != null)
			{
				tween.enabled = !unLock;
			}

			syncSprite.gameObject.SetActive (!unLock);
		}

		// CanBuy mirrors the visible state, and the double popup ignores buy clicks while it is
		// false.
		buttonContentRoot.gameObject.SetActive (unLock);
		this.CanBuy = unLock;
	}
}
