/*
 * Switches the row of buttons under the gun shop view between three layouts: buying a locked gun,
 * picking or upgrading an owned one, and a like/claim layout. Each Set...State method toggles the
 * same child objects and records the chosen layout in currentState. HeroesUI reads CurrentState on
 * a center-button click to pick the action to run. Start wires only the left button and the
 * free-reward button here; the other buttons are exposed through properties so HeroesUI can attach
 * its own handlers. The left button leaves the screen by reopening the previous window and popping
 * the UI stack.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunShopButtonsControl : MonoBehaviour
{
	/// <summary>
	/// The layout now shown; HeroesUI's center-button handler branches on it.
	/// </summary>
	public enum GunShopButtonState
	{
		Buy = 0,
		ChooseUpgrade = 1,
		RateMe = 2
	}

	public HorizontalLayoutGroup horizontalLayoutGroup;

	[SerializeField]
	private GameObject leftButton;

	[SerializeField]
	private Button centerButton;

	[SerializeField]
	private GameObject rightButton;

	[SerializeField]
	private GameObject playObj;

	[SerializeField]
	private Button playSelect;

	[SerializeField]
	private GameObject getObject;

	[SerializeField]
	private GameObject backObject;

	[SerializeField]
	private GameObject claimObject;

	[SerializeField]
	private PriceWithIcon priceWithIcon;

	[SerializeField]
	private UITweenScale tweenScaleBuyTip;

	[SerializeField]
	private Image buttonCenterbackground;

	[SerializeField]
	private Text textSelect;

	[SerializeField]
	private GameObject buttonFreeRambo;

	[SerializeField]
	private Transform tranLeft;

	[SerializeField]
	private Transform orObject;

	[SerializeField]
	private Transform tranCenter;

	private Gun currentGun;

	private readonly Color greenButtonBack = new Color(0.47058824f, 0.77254903f, 0.12941177f);

	private readonly Color blueButtonBack = new Color(0.05490196f, 0.6901961f, 0.91764706f);

	private const string OK_KEY = "gui.button.ok";

	private const string RATE_KEY = "gui.writeReview.button";

	private bool useBigBuyLabel;

	private GunShopButtonState currentState = GunShopButtonState.Buy;

	/// <summary>
	/// Owning screen; while it reports LockSceneOperation, the left button ignores clicks.
	/// </summary>
	[SerializeField]
	private HeroesUI MParnt;

	public GunShopButtonState CurrentState
	{
		get
		{
			return currentState;
		}
	}

	public Button CenterButton
	{
		get
		{
			return centerButton;
		}
	}

	public GameObject SelectButton
	{
		get
		{
			return leftButton;
		}
	}

	public GameObject RightButton
	{
		get
		{
			return rightButton;
		}
	}

	private void Start()
	{
		UIEventListener.Get(leftButton).onClick += LeftButton_Button_OnClick;
		UIEventListener.Get(buttonFreeRambo).onClick += rambo_Button_OnClick;
	}

	private void rambo_Button_OnClick(GameObject go)
	{
		if (SingletonMonoBehaviour<Profile>.Instance.HasRamboReward)
		{
			UIManager.Get(UIScreens.MessagePopup).Open();
		}
		else
		{
			UIManager.Get(UIScreens.FriendInvitGiftPopup).Open();
		}
	}

	private void LeftButton_Button_OnClick(GameObject obj)
	{
		// Ignores back while the owning screen holds its lock, as it does while a buy or upgrade
		// popup is open.
		if (MParnt != null && MParnt.LockSceneOperation)
		{
			return;
		}
		if (UIManager.Instance.CurrentScreen != null)
		{
			DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, string.Format("{0}-{1}", new object[2]
			{
				SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID,
				DlogManager.DOWN_BACK
			}));
		}
		// Reopens the window below this one, then removes this screen's stack entry.
		UIManager.Instance.GetPreWindow().Open(true);
		UIManager.Instance.RemoveAtStack();
	}

	public void SetBuyState(Gun gun)
	{
		currentGun = gun;
		centerButton.image.color = greenButtonBack;
		playObj.SetActive(false);
		playSelect.gameObject.SetActive(false);
		getObject.SetActive(true);
		PriceData gunPriceData = gun.GunPriceData;
		// The cast requires the gun's price data to be a PriceDataInGame; any other PriceData type
		// throws InvalidCastException here.
		PriceTierManager.PriceTier priceTier = ((PriceDataInGame)gunPriceData).PriceTier;
		// Only coins and gems set an icon; any other currency keeps the sprite the icon already
		// had.
		if (priceTier.Currency == InGameCurrencyType.Coins)
		{
			priceWithIcon.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "coins_48pt");
		}
		else if (priceTier.Currency == InGameCurrencyType.Gems)
		{
			priceWithIcon.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "gems_48pt");
		}
		priceWithIcon.SetPrice(gunPriceData.PriceString);
		// The buy-tip pulse runs only when the gun can be bought.
		SetUpPurchasingStatus(gun.AvailibleForBuy);
		backObject.SetActive(false);
		claimObject.SetActive(false);
		rightButton.SetActive(false);
		leftButton.SetActive(false);
		currentState = GunShopButtonState.Buy;
		centerButton.gameObject.SetActive(true);
		// For Rambo with the remote setting on, the buy button moves under tranLeft so the
		// free-reward button sits beside it. Once the reward is owned, hiding tranLeft also hides
		// the buy button now parented to it, and the reward button is centred.
		if (gun.GunId == GunID.Rambo && OnLineSetting.instance.IosSettingShow)
		{
			centerButton.transform.parent = tranLeft;
			buttonFreeRambo.SetActive(true);
			if (SingletonMonoBehaviour<Profile>.Instance.HasRamboReward)
			{
				tranLeft.gameObject.SetActive(false);
				orObject.gameObject.SetActive(false);
				buttonFreeRambo.transform.localPosition = Vector3.zero;
			}
			else
			{
				orObject.gameObject.SetActive(true);
			}
		}
		else
		{
			// Every other gun puts the buy button back under tranCenter, undoing an earlier Rambo
			// layout.
			centerButton.transform.parent = tranCenter;
			buttonFreeRambo.SetActive(false);
		}
		// Reset after reparenting so the button sits at its new parent's origin.
		centerButton.transform.localPosition = Vector3.zero;
	}

	public void SetUpPurchasingStatus(bool canBuy)
	{
		// Does nothing when no tip tween is assigned.
		if (null == tweenScaleBuyTip)
		{
			return;
		}
		if (canBuy)
		{
			tweenScaleBuyTip.enabled = true;
			return;
		}
		tweenScaleBuyTip.enabled = false;
		// Disabling the tween leaves the scale wherever the animation stopped, so it is set back
		// to one.
		tweenScaleBuyTip.transform.localScale = Vector3.one;
	}

	public void SetUpgradeState(InGameCurrencyType currency, float price)
	{
		// Shows the left (select) and right (upgrade) buttons and hides the center and free-reward
		// buttons.
		centerButton.image.color = greenButtonBack;
		playSelect.gameObject.SetActive(false);
		backObject.SetActive(false);
		claimObject.SetActive(false);
		getObject.SetActive(false);
		leftButton.SetActive(true);
		rightButton.gameObject.SetActive(true);
		centerButton.gameObject.SetActive(false);
		buttonFreeRambo.SetActive(false);
		currentState = GunShopButtonState.ChooseUpgrade;
		SetCurrent();
	}

	public void SetRateMeState()
	{
		rightButton.gameObject.SetActive(false);
		leftButton.SetActive(false);
		playObj.SetActive(false);
		playSelect.gameObject.SetActive(false);
		getObject.SetActive(false);
		buttonFreeRambo.SetActive(false);
		// Exactly one of back and claim is shown, chosen by FirstLoginFacebook.
		backObject.SetActive(!SingletonMonoBehaviour<Profile>.Instance.FirstLoginFacebook());
		claimObject.SetActive(SingletonMonoBehaviour<Profile>.Instance.FirstLoginFacebook());
		// The label is always written to the back object's Text, even when claim is the one shown.
		SetRateGameText(backObject.GetComponent<Text>());
		currentState = GunShopButtonState.RateMe;
	}

	public void SetCurrent()
	{
	}

	public void SetRateGameText(Text _text)
	{
		_text.text = "Like Us";
	}
}
