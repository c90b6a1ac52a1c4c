/*
 * Single-pack form of the mini bank. SetUpMiniBank shows the pack through a GUIShopItem, locks
 * buying behind a spinner, and subscribes to the pack's purchase and price-change events. When the
 * pack is bought, the pending ShopItem is bought and the profile's CurrencyChangeEventDelayed flag
 * is cleared. The popup then closes and tells OnMiniBankClose listeners whether a purchase
 * completed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class MiniBankPopup : BaseUI
{
	private bool isPurchaseCompleted = false;
	
	[SerializeField]
	private GameObject closeButton;

	[SerializeField]
	private GameObject gBuy;

	[SerializeField]
	private Text headerText;
	
	[SerializeField]
	private GUIShopItem guiRepresentation;
	[SerializeField]
	private Image currencyIcon;

	[SerializeField]
	private UITweenRotation syncSprite;

	private string COINS_ICON_NAME = "coins_48pt";
	private string GEMS_ICON_NAME = "gems_48pt";

	private const string NO_GEMS_KEY = "gui.minibank.header.gems";
	private const string NO_COINS_KEY = "gui.minibank.header.coins";

	private const int CELL_HEIGHT = 180;
	
	private ShopItem shopItem;

	public static event Action<bool> OnMiniBankClose;

	/// <summary>
	/// Write-only: it enables or disables the buy button's UIButton when the representation, its
	/// button and that component all exist.
	/// </summary>
	public bool CanBuy
	{
		set
		{
			if(guiRepresentation != null &&
			   guiRepresentation.BuyButton != null)
			{
				UIButton btn = guiRepresentation.BuyButton.GetComponent<UIButton>();
				if(btn != null)
				{
					btn.enabled = value;
				}
			}
		}
	}
	
	public void Start()
	{
		UIEventListener.Get(closeButton).onClick += this.CloseButtonClicked;
	}
	
	public override void Open(bool isClosePreScreen = false)
	{
		base.Open(isClosePreScreen);
		StartCoroutine("PlayVoiceoverCoroutine");
		isPurchaseCompleted = false;
	}
	
	public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
	{
		// Closing and stopping the voiceover happen only when this popup or a save-me screen is
		// current.
		if(UIManager.Instance.CurrentScreen.ID == UIScreens.MiniBankPopup || SingletonMonoBehaviour<Profile>.Instance.IsSaveMeUI(UIManager.Instance.CurrentScreen.ID))
		{
			base.CloseAndNoOpenPreWind(isSetCurrent);
			StopCoroutine("PlayVoiceoverCoroutine");
		}
	}
	
	public void SetUpMiniBank(StoreKitShopItem withItem, ShopItem item)
	{
		// Starts locked, with the buy button hidden and the spinner shown.
		UnLockBuy (false);
		this.CanBuy = false;
		this.shopItem = item;
		
		bool isGem = withItem is GemShopItem;

		this.headerText.text = LocalisationManager.Instance.GetTextByKey(isGem == true ? NO_GEMS_KEY : NO_COINS_KEY);
		this.currencyIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, isGem == true ? GEMS_ICON_NAME : COINS_ICON_NAME);
		
		withItem.OnItemPurchased += this.PurchaseCompleted; 
		
		withItem.OnPriceChanged += this.HandleOnPriceChanged;
		
		this.guiRepresentation.ShopItemInfo = withItem;

		this.shopItem.Availible = true;

		// Items not flagged IsGemsUI unlock at once. Flagged ones unlock now only if GetPrice
		// already reports a price; otherwise HandleOnPriceChanged unlocks them.
		if(withItem.IsGemsUI == false || this.guiRepresentation.GetPrice == true)
		{
			UnLockBuy();
		}

		SkyNet.GetProductInfoAll();
	}
	
	private void HandleOnPriceChanged(StoreKitShopItem obj)
	{
		StoreKitShopItem itemInfo = this.guiRepresentation.ShopItemInfo as StoreKitShopItem;
		// The handler removes itself on the first price change, so only that change refreshes the
		// price and unlocks buying.
		itemInfo.OnPriceChanged -= this.HandleOnPriceChanged;
		
		this.guiRepresentation.UpdatePrice2();
		UnLockBuy ();
	}

	/// <summary>
	/// unLock true shows the buy button and hides and stops the spinner; false does the reverse.
	/// </summary>
	private void UnLockBuy(bool unLock = true)
	{
		gBuy.SetActive (unLock);
		syncSprite.enabled = !unLock;
		syncSprite.gameObject.SetActive (!unLock);

		this.CanBuy = unLock;
	}
	
	private void PurchaseCompleted(StoreKitShopItem obj)
	{
		if(this.shopItem != null)
		{
			this.shopItem.TryBuy();
			this.shopItem = null;
		}
		
		SingletonMonoBehaviour<Profile>.Instance.CurrencyChangeEventDelayed = false;
		this.isPurchaseCompleted = true;
		this.CloseButtonClicked();
	}
	
	public void CloseButtonClicked(GameObject obj = null)
	{
		// Unlike the double popup, the unsubscribe and the close event below run even when the
		// screen check skips closing.
		this.CloseAndNoOpenPreWind(isSetCurrent: true);
		
		//Unsubscribing.
		if(this.guiRepresentation != null && this.guiRepresentation.ShopItemInfo != null)
		{
			(this.guiRepresentation.ShopItemInfo as StoreKitShopItem).OnItemPurchased -= this.PurchaseCompleted;
		}
		
		if(OnMiniBankClose != null)
		{
			OnMiniBankClose(isPurchaseCompleted);
		}
	}
	
	System.Collections.IEnumerator PlayVoiceoverCoroutine()
	{
		string voiceoverKey = (SingletonMonoBehaviour<Actor>.Instance.isFullCollided == true)? 
			"revive-open" : "mini-bank-screen-open";
		float delay = SingletonMonoBehaviour<VoiceoverManager>.Instance.GetTimeToWaitBeforePlayEvent(voiceoverKey);
		// Replays the line every delay seconds while the popup is active, until stopped by name on
		// close.
		while (gameObject.activeInHierarchy)
		{
			SingletonMonoBehaviour<VoiceoverManager>.Instance.Play (voiceoverKey, false);
			yield return new WaitForSeconds(delay);
		}
	}
	
	public override void UpdateUI()
	{
	}
}
