/*
 * Offers two store packs side by side when the player lacks gems or coins. A caller passes
 * SetUpMiniBank two StoreKitShopItems and the ShopItem that needed the currency. Each pack button
 * is drawn by a MiniBankShopItemInfo and styled by remote Swrve lists. A buy click subscribes
 * PuchaseComplete to the chosen pack and calls TryBuy. On purchase the pending ShopItem is bought,
 * the popup closes, and OnMiniBankClose reports whether a purchase happened.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class MiniBankDoublePopup : BaseUI
{
	/// <summary>
	/// Set by PuchaseComplete and reset on each Open. While true, buy clicks only log, and the
	/// value is passed to OnMiniBankClose listeners.
	/// </summary>
	private bool isPurchaseCompleted = false;
	
	[SerializeField]
	private GameObject buttonClose;

	[SerializeField]
	private GameObject leftBuyButton;
	[SerializeField]
	private GameObject rightBuyButton;
	[SerializeField]
	private Text headerText;
	
	[SerializeField]
	private MiniBankShopItemInfo leftItem;
	[SerializeField]
	private MiniBankShopItemInfo rightItem;
	[SerializeField]
	private GameObject rightItemCell;

	private const string NO_GEMS_KEY = "gui.minibank.double.header.gems";
	private const string NO_COINS_KEY = "gui.minibank.double.header.coins";

	private ShopItem shopItem;
	private StoreKitShopItem storeKitItem;

	public static event Action<bool> OnMiniBankClose;

	private const string MINI_BANK_BADGE = "mini.bank.double.badge";
	private const string MINI_BANK_DOUBLE_BOUNCE = "mini.bank.double.bounce";
	private const string MINI_BANK_DOUBLE_COLORS = "mini.bank.double.colors";

	public override void OnEnable ()
	{
		base.OnEnable();
	}
		
	public override void OnDisable ()
	{
		base.OnDisable();
	}
	
	void Start()
	{
		UIEventListener.Get(buttonClose).onClick += ClosePopup;
		UIEventListener.Get(leftBuyButton).onClick += BuyButtonClicked;
		UIEventListener.Get(rightBuyButton).onClick += BuyButtonClicked;
	}
	
	public void ClosePopup(GameObject obj = null)
	{
		// Closes only when this popup or a save-me screen is current. Otherwise nothing happens:
		// no close event and no unsubscribe.
		if(UIManager.Instance.CurrentScreen.ID == UIScreens.MiniBankDoublePopup || SingletonMonoBehaviour<Profile>.Instance.IsSaveMeUI(UIManager.Instance.CurrentScreen.ID))
		{
			this.CloseAndNoOpenPreWind(isSetCurrent: true);
			
			if(OnMiniBankClose != null)
			{
				OnMiniBankClose(isPurchaseCompleted);
			}
			
			//unsubscribing
			if(this.storeKitItem != null)
			{
				// Removes the handler that BuyButtonClicked added, but only from the pack clicked
				// last.
				this.storeKitItem.OnItemPurchased -= this.PuchaseComplete;
			}
		}
	}
	
	public override void UpdateUI()
	{
		SkyNet.GetProductInfoAll();
	}
	
	public override void Open(bool isClosePreScreen = false)
	{
		base.Open(isClosePreScreen);
		StartCoroutine("PlayVoiceoverCoroutine");
		isPurchaseCompleted = false;
	}
	
	public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
	{
		base.CloseAndNoOpenPreWind(isSetCurrent);
		StopCoroutine("PlayVoiceoverCoroutine");
	}
	
	public void SetUpMiniBank(List<StoreKitShopItem> withItems, ShopItem item)
	{
		this.shopItem = item;
		
		// withItems needs at least two entries. The first one's type alone picks the gems or coins
		// header for the whole popup.
		bool isGem = withItems[0] is GemShopItem;
		this.headerText.text = LocalisationManager.Instance.GetTextByKey(isGem == true ? NO_GEMS_KEY : NO_COINS_KEY);

		// badge
		List<int> badgeOnList;
		List<int> initBadge = new List<int>();
		initBadge.Add(1);
		initBadge.Add(0);
		// Each remote list is read with index 0 for the left item and index 1 for the right. The
		// default [1, 0] turns the badge on for the left item only.
		badgeOnList = SwrveCustomResourceManager.GetTList<int>(SwrveCustomResourceManager.STORE_DATA_KEY, MINI_BANK_BADGE, initBadge);

		// bounce
		List<int> bounceOnList;
		List<int> initBounce = new List<int>();
		initBounce.Add(1);
		initBounce.Add(0);
		bounceOnList = SwrveCustomResourceManager.GetTList<int>(SwrveCustomResourceManager.STORE_DATA_KEY, MINI_BANK_DOUBLE_BOUNCE, initBounce);

		// backcolor
		Color backColorMore = rightItem.Button.image.color;
		Color backColorLess = leftItem.Button.image.color;
		List<string> backColorsList;
		List<string> initColor = new List<string>();
		// The default colors are the buttons' current colors written as "r,g,b", so without a
		// remote value each button keeps its color. Index 0 comes from leftItem and index 1 from
		// rightItem.
		initColor.Add(backColorLess.r + "," + backColorLess.g + "," + backColorLess.b);
		initColor.Add(backColorMore.r + "," + backColorMore.g + "," + backColorMore.b);
		backColorsList = SwrveCustomResourceManager.GetTList<string>(SwrveCustomResourceManager.STORE_DATA_KEY, MINI_BANK_DOUBLE_COLORS, initColor);

		
		// isMinimal marks the smaller pack for the small label. With quantities 100 (left) and 500
		// (right), the left is minimal and the right is not. Equal quantities give both the large
		// label.
		this.rightItem.UpdateForShopItem(withItems[1], withItems[0].Quantity > withItems[1].Quantity);
		this.leftItem.UpdateForShopItem(withItems[0], withItems[0].Quantity < withItems[1].Quantity);

		this.leftItem.CheckSwrveAdditionalParams(badgeOnList[0]==1, bounceOnList[0]==1, backColorsList[0]);
		this.rightItem.CheckSwrveAdditionalParams(badgeOnList[1]==1, bounceOnList[1]==1, backColorsList[1]);
		
		rightItemCell.gameObject.SetActive(true);

	}
	
	void BuyButtonClicked
		(GameObject obj = null)
	{
		// The analytics label includes the current gun id only while the heroes screen is showing.
		if(((HeroesUI)UIManager.Get(UIScreens.HeroesUI)).IsShow)
		{
			DlogManager.DlogButtonOnClick(string.Format("{0}-{1}.{2}",UIManager.Instance.CurrentScreen.ID,SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID,obj.name));
		}
		else
		{
			DlogManager.DlogButtonOnClick(string.Format("{0}.{1}",UIManager.Instance.CurrentScreen.ID,obj.name));
		}
		
		if (this.isPurchaseCompleted == false) 
		{ 
			// Any sender other than the left button is treated as the right item.
			MiniBankShopItemInfo itemInfo = (obj == leftBuyButton) ? leftItem : rightItem;
			
			// CanBuy becomes true only after MiniBankShopItemInfo has shown a price, so clicks on
			// a pack still spinning are ignored.
			if (itemInfo.CanBuy) 
			{ 
				this.storeKitItem = itemInfo.connectedShopItem; 
				storeKitItem.OnItemPurchased += this.PuchaseComplete; 
				storeKitItem.TryBuy(); 

				if(((HeroesUI)UIManager.Get(UIScreens.HeroesUI)).IsShow)
				{
					// This runs whenever TryBuy has been called, whether or not OnItemPurchased
					// has fired yet.
					DlogManager.DlogButtonOnClick(string.Format("{0}-{1}.{2}-Purchased",UIManager.Instance.CurrentScreen.ID,SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID,obj.name));
				}
				else
				{
					DlogManager.DlogButtonOnClick(string.Format("{0}.{1}-Purchased",UIManager.Instance.CurrentScreen.ID,obj.name));
				}
			}
		} 
	}
	
	private void PuchaseComplete(StoreKitShopItem obj)
	{
		if(this.shopItem != null)
		{
			// Clearing shopItem after buying it means a repeated purchase callback cannot buy the
			// pending item twice.
			this.shopItem.TryBuy();
			this.shopItem = null;
		}
		
		this.isPurchaseCompleted = true;
		this.ClosePopup();
	}
	
	System.Collections.IEnumerator PlayVoiceoverCoroutine()
	{
		// The revive line is chosen when the actor has fully collided; otherwise the mini bank
		// line plays.
		string voiceoverKey = (SingletonMonoBehaviour<Actor>.Instance.isFullCollided == true)? 
			"revive-open" : "mini-bank-screen-open";
		float delay = SingletonMonoBehaviour<VoiceoverManager>.Instance.GetTimeToWaitBeforePlayEvent(voiceoverKey);
		// Replays the line every delay seconds while the popup is active. CloseAndNoOpenPreWind
		// can stop it by name because it was started by name.
		while (gameObject.activeInHierarchy)
		{
			SingletonMonoBehaviour<VoiceoverManager>.Instance.Play (voiceoverKey, false);
			yield return new WaitForSeconds(delay);
		}
	}
}
