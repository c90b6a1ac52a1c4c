/*
 * Drives a single in-run purchase button that slides in to offer ammo, airstrike, golden rush or
 * magnet. Requests arrive through the static OnNeedShowInGamePurchaseButton event, raised by
 * Update when the weapon needs ammo and by ability activations. They are filtered by active
 * abilities and a list of disabled types; an accepted request loads that type's icon, timeout and
 * price. Non-ammo offers slide out after their timeout, while an ammo offer stays until the weapon
 * no longer needs ammo. A click grants the item free before first launch is FullyComplete;
 * otherwise it tries to buy, and on failure pauses and waits for MiniBankDoublePopup to close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePurchaseButton : MonoBehaviour
{
	private const string ammoPriceKey = "price.buyammo";
	private const string airstrikePriceKey = "price.buyairstrike";
	private const string goldenRashPriceKey = "price.buygoldenrush";
	private const string magnetPriceKey = "price.buymagnet";
	private const string priceFree = "gui.shopitem.hints.free";
	[SerializeField]
	private InGamePurchasesDictionary inGamePurchases;
	[SerializeField]
	private Image icon;
	[SerializeField]
	private PriceWithIcon price;
	[SerializeField]
	private Button buyButton;
	[SerializeField]
	private UITweenPosition tweenPosition;
	[SerializeField]
	private InGamePurchaseType currentPurchaseType;
	private float currentButtonTimeout;
	private bool isButtonActive;
	/// <summary>
	/// Types whose offers are suppressed; an entry can appear more than once, and each Remove takes
	/// out one occurrence.
	/// </summary>
	private List<InGamePurchaseType> disabledButtonTypes = new List<InGamePurchaseType>();
	/// <summary>
	/// The setter has no change check: every assignment replays the slide tween in the matching
	/// direction.
	/// </summary>
	private bool IsButtonActive
	{
		get
		{
			return this.isButtonActive;
		}
		set
		{
			this.isButtonActive = value;
			if (this.isButtonActive)
			{
				this.tweenPosition.PlayForward();
			}
			else
			{
				this.tweenPosition.PlayReverse();
			}
		}
	}

	/// <summary>
	/// Recomputed on every read via TextParserManager; ShowPrurchaseButtonForType can read it three
	/// times for one offer.
	/// </summary>
	private PriceTierManager.PriceTier CurrentPriceTier
	{
		get
		{
			string key = string.Empty;
			switch (this.currentPurchaseType)
			{
			case InGamePurchaseType.Ammo:
				key = ammoPriceKey;
				break;
			case InGamePurchaseType.Airstrike:
				key = airstrikePriceKey;
				break;
			case InGamePurchaseType.GoldenRush:
				key = goldenRashPriceKey;
				break;
			case InGamePurchaseType.Magnet:
				key = magnetPriceKey;
				break;
			}
			return SingletonMonoBehaviour<TextParserManager>.Instance.GetPriceTierByKey(key);
		}
	}

	/// <summary>
	/// The event is static, so every enabled instance receives each request.
	/// </summary>
	public static event Action<InGamePurchaseType> OnNeedShowInGamePurchaseButton;

	private void OnEnable()
	{
		GamePurchaseButton.OnNeedShowInGamePurchaseButton += InGamePurchaseButton_OnNeedShowInGamePurchaseButton;
		UIEventListener.Get(this.buyButton.gameObject).onClick += BuyButton_OnClick;
		Actor.ResurrectEvent += EnableAllPurchaseTpesButtons;
		SingletonMonoBehaviour<AbilityManager>.Instance.MagnetAbility.OnActivated += AbilityManager_Instance_MagnetAbility_OnActivated;
		SingletonMonoBehaviour<AbilityManager>.Instance.GoldenRainAbility.OnActivated += AbilityManager_Instance_GoldenRainAbility_OnActivated;
		SingletonMonoBehaviour<AbilityManager>.Instance.AirStrikeAbility.OnActivated += AbilityManager_Instance_AirStrikeAbility_OnActivated;
		Actor.InitRunEvent += Actor_InitRunEvent;
		// Dash slides the button out without clearing IsButtonActive, so when the dash stops,
		// ResetBuyButtonVisibility can slide back in whatever offer was active.
		NotificationCenter.Add(string.Format("{0}_{1}", "OnActivated", AbilityType.Dash), HideBuyAmmoControl);
		NotificationCenter.Add(string.Format("{0}_{1}", "OnStopped", AbilityType.Dash), ResetBuyButtonVisibility);
	}

	private void OnDisable()
	{
		GamePurchaseButton.OnNeedShowInGamePurchaseButton -= InGamePurchaseButton_OnNeedShowInGamePurchaseButton;
		UIEventListener.Get(this.buyButton.gameObject).onClick -= BuyButton_OnClick;
		Actor.ResurrectEvent -= EnableAllPurchaseTpesButtons;
		// Ability handlers are detached only while an AbilityManager instance exists.
		if (SingletonMonoBehaviour<AbilityManager>.InstanceIfExist != null)
		{
			SingletonMonoBehaviour<AbilityManager>.Instance.MagnetAbility.OnActivated -= AbilityManager_Instance_MagnetAbility_OnActivated;
			SingletonMonoBehaviour<AbilityManager>.Instance.GoldenRainAbility.OnActivated -= AbilityManager_Instance_GoldenRainAbility_OnActivated;
			SingletonMonoBehaviour<AbilityManager>.Instance.AirStrikeAbility.OnActivated -= AbilityManager_Instance_AirStrikeAbility_OnActivated;
		}
		Actor.InitRunEvent -= Actor_InitRunEvent;
		NotificationCenter.Remove(string.Format("{0}_{1}", "OnActivated", AbilityType.Dash), HideBuyAmmoControl);
		NotificationCenter.Remove(string.Format("{0}_{1}", "OnStopped", AbilityType.Dash), ResetBuyButtonVisibility);
	}

	private void Update()
	{
		// Nothing here runs while paused, so non-ammo timeouts do not count down during a pause.
		if (SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState != GameState.IsPaused)
		{
			ShootingGun currentWeapon = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;
			if (currentWeapon.IsTimeToBuySomeAmmo)
			{
				// While ammo is needed and the button is idle, a request is raised every frame
				// until one is accepted; if a non-ammo offer is active, no ammo request is made
				// until it times out.
				if (!this.IsButtonActive)
				{
					GamePurchaseButton.FireNeedShowPurchaseButtonEvent(InGamePurchaseType.Ammo);
				}
			}
			else if (this.IsButtonActive && this.currentPurchaseType == InGamePurchaseType.Ammo)
			{
				this.IsButtonActive = false;
			}
			// E.g. a Timeout of 5 slides the offer out after 5 unpaused seconds.
			if (this.currentPurchaseType != InGamePurchaseType.Ammo && this.IsButtonActive)
			{
				this.currentButtonTimeout -= Time.deltaTime;
				if (this.currentButtonTimeout < 0f)
				{
					this.IsButtonActive = false;
				}
			}
		}
	}

	public static void FireNeedShowPurchaseButtonEvent(InGamePurchaseType t)
	{
		if (GamePurchaseButton.OnNeedShowInGamePurchaseButton != null)
		{
			GamePurchaseButton.OnNeedShowInGamePurchaseButton(t);
		}
	}

	/// <summary>
	/// Despite the name, this disables whatever type is current, not only ammo.
	/// </summary>
	public void DisableBuyAmmoControl()
	{
		this.disabledButtonTypes.Add(this.currentPurchaseType);
		this.IsButtonActive = false;
	}

	public void EnableBuyAmmoControl()
	{
		// Removes one entry, so a type disabled twice needs two enables.
		if (this.disabledButtonTypes.Contains(this.currentPurchaseType))
		{
			this.disabledButtonTypes.Remove(this.currentPurchaseType);
		}
	}

	/// <summary>
	/// Called on resurrect and after a completed bank purchase.
	/// </summary>
	public void EnableAllPurchaseTpesButtons()
	{
		this.disabledButtonTypes.Clear();
	}

	private void HideBuyAmmoControl()
	{
		this.tweenPosition.PlayReverse();
	}

	private void ResetBuyButtonVisibility()
	{
		if (this.IsButtonActive)
		{
			this.tweenPosition.PlayForward();
		}
	}

	private void Actor_InitRunEvent()
	{
		this.HideBuyAmmoControl();
	}

	private void AbilityManager_Instance_AirStrikeAbility_OnActivated()
	{
		// Airstrike and golden-rain activations both ask for a Magnet offer.
		GamePurchaseButton.FireNeedShowPurchaseButtonEvent(InGamePurchaseType.Magnet);
	}

	private void AbilityManager_Instance_GoldenRainAbility_OnActivated()
	{
		GamePurchaseButton.FireNeedShowPurchaseButtonEvent(InGamePurchaseType.Magnet);
	}

	private void AbilityManager_Instance_MagnetAbility_OnActivated()
	{
		GamePurchaseButton.FireNeedShowPurchaseButtonEvent(InGamePurchaseType.GoldenRush);
	}

	private void BuyButton_OnClick(GameObject obj)
	{
		SoundsManager.Play("OkButtonClick");
		ShopItem shopItem = null;
		// The analytics click event is logged only when a UI screen is current.
		if (UIManager.Instance.CurrentScreen != null)
		{
			DlogManager.DlogButtonOnClick(string.Format("{0}.Buy{1}", SingletonMonoBehaviour<Profile>.Instance.CurrentNode, this.currentPurchaseType));
		}
		switch (this.currentPurchaseType)
		{
		case InGamePurchaseType.Ammo:
			shopItem = SingletonMonoBehaviour<ShopManager>.Instance.AmmoShopItem;
			SingletonMonoBehaviour<Profile>.Instance.AmmoButtonClickedCount++;
			break;
		case InGamePurchaseType.Airstrike:
			shopItem = SingletonMonoBehaviour<ShopManager>.Instance.AirStrikeShopItem;
			break;
		case InGamePurchaseType.GoldenRush:
			shopItem = SingletonMonoBehaviour<ShopManager>.Instance.GoldenRushShopItem;
			break;
		case InGamePurchaseType.Magnet:
			shopItem = SingletonMonoBehaviour<ShopManager>.Instance.MagnetShopItem;
			break;
		}
		// Before first launch is fully complete, the item is granted free and the button hides
		// without any purchase.
		if (SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState < FirstLaunchStates.FullyComplete)
		{
			shopItem.GetForFree();
			this.IsButtonActive = false;
			DlogManager.DlogGameEvent(string.Format("{0}-{1}.{2}", DlogManager.USE_PROPS_TYPE, SingletonMonoBehaviour<Profile>.Instance.CurrentNode, this.currentPurchaseType));
		}
		else
		{
			// The price tier is pushed to the shop item before TryBuy, so the charge matches the
			// price shown.
			shopItem.UpdatePriceTier(this.CurrentPriceTier);
			if (!shopItem.TryBuy())
			{
				// A failed purchase pauses the game and subscribes for the bank popup's close; the
				// button stays active meanwhile.
				SingletonMonoBehaviour<GameStateMachine>.Instance.Pause();
				MiniBankDoublePopup.OnMiniBankClose += UnPauseAndCloseBank;
			}
			else
			{
				DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.USE_PROPS_TYPE, this.currentPurchaseType));
				if (shopItem.InGameCurrencyType == InGameCurrencyType.Coins)
				{
					DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Coins, shopItem.Price, SingletonMonoBehaviour<Profile>.Instance.Coins, 1, 16, string.Format("{0}-{1}", DlogManager.CurrentSceneName, this.currentPurchaseType));
				}
				else
				{
					DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Gems, shopItem.Price, SingletonMonoBehaviour<Profile>.Instance.Gems, 1, 16, string.Format("{0}-{1}", DlogManager.CurrentSceneName, this.currentPurchaseType));
				}
				this.IsButtonActive = false;
			}
		}
	}

	/// <summary>
	/// Unsubscribes itself, so each failed click handles exactly one close. A completed purchase
	/// clears every disabled type; otherwise the current type is disabled and hidden until a
	/// resurrect or enable call.
	/// </summary>
	private void UnPauseAndCloseBank(bool isPurchaseCompleted)
	{
		if (SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsPaused)
		{
			SingletonMonoBehaviour<EpicTitlesContainer>.Instance.RunShootDestroy.Run(true);
		}
		MiniBankDoublePopup.OnMiniBankClose -= UnPauseAndCloseBank;
		if (isPurchaseCompleted)
		{
			this.disabledButtonTypes.Clear();
		}
		else
		{
			this.DisableBuyAmmoControl();
		}
	}

	private void InGamePurchaseButton_OnNeedShowInGamePurchaseButton(InGamePurchaseType t)
	{
		bool flag = true;
		// Rejects None, and rejects each ability type while that ability is active, e.g. a Magnet
		// request is dropped while the magnet runs.
		flag &= t != InGamePurchaseType.None;
		flag &= ((t != InGamePurchaseType.Airstrike) || !SingletonMonoBehaviour<AbilityManager>.Instance.AirStrikeAbility.IsActived);
		flag &= ((t != InGamePurchaseType.Magnet) || !SingletonMonoBehaviour<AbilityManager>.Instance.MagnetAbility.IsActived);
		flag &= ((t != InGamePurchaseType.GoldenRush) || !SingletonMonoBehaviour<AbilityManager>.Instance.GoldenRainAbility.IsActived);
		if (flag)
		{
			this.ShowPrurchaseButtonForType(t);
		}
	}

	private void ShowPrurchaseButtonForType(InGamePurchaseType type)
	{
		if (!this.disabledButtonTypes.Contains(type))
		{
			bool flag = true;
			// An active non-ammo offer cannot be replaced by another non-ammo one, but an ammo
			// request replaces anything and any request replaces an ammo offer; e.g. with Magnet
			// showing, GoldenRush is dropped and Ammo takes over.
			if (this.IsButtonActive && this.currentPurchaseType != InGamePurchaseType.Ammo && type != InGamePurchaseType.Ammo)
			{
				flag = false;
			}
			if (flag)
			{
				InGamePurchaseInfo inGamePurchaseInfo;
				this.inGamePurchases.TryGetValue(type, out inGamePurchaseInfo);
				this.icon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Game, inGamePurchaseInfo.IconName);
				// Each accepted offer restarts its timeout from the configured value.
				this.currentButtonTimeout = inGamePurchaseInfo.Timeout;
				this.currentPurchaseType = type;
				if (SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState < FirstLaunchStates.FullyComplete)
				{
					// Shows the localised "free" key with the currency icon hidden, matching the
					// free grant in BuyButton_OnClick.
					this.price.IsIconHidden = true;
					this.price.SetPrice("gui.shopitem.hints.free", false);
				}
				else
				{
					if (this.CurrentPriceTier.Currency == InGameCurrencyType.Coins)
					{
						this.price.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "coins_48pt");
					}
					else if (this.CurrentPriceTier.Currency == InGameCurrencyType.Gems)
					{
						this.price.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "gems_48pt");
					}
					this.price.IsIconHidden = false;
					this.price.SetPrice(this.CurrentPriceTier.CurrencyAmoount.ToString(), false);
				}
				this.IsButtonActive = true;
			}
		}
	}
}
