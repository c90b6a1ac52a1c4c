/*
 * Runs the gun selection screen and a small floating label animation it uses. Open refreshes the
 * panel and subscribes to GunViewController.OnWeaponChanged; UpdatePerksInfo then fills the
 * description and upgrade list and puts GunShopButtonsControl into its buy, upgrade or like
 * layout. CloseAndNoOpenPreWind unsubscribes and restores the full-screen camera. Clicks on the
 * control's buttons come back here: buy and upgrade open a popup and hold LockSceneOperation until
 * it closes, and select makes the shown gun current. LockSceneOperation is the shared guard, and
 * while it is set the scroll rect is disabled so the gun carousel cannot move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Plays a position tween on the root and colour tweens on a text and an image, then hides both
/// once the image tween ends.
/// </summary>
public class ButtonTextWithObject : MonoBehaviour
{
	[SerializeField]
	private UITweenPosition rootTweenPosition;

	[SerializeField]
	private UITweenColor textTweenColor;

	[SerializeField]
	private Text text;

	[SerializeField]
	private UITweenColor imageTweenColor;

	public void Start()
	{
		// Both objects are hidden when the image tween finishes, whatever state the text tween is
		// in.
		imageTweenColor.AddOnFinished(OnFinished);
	}

	/// <summary>
	/// Restarts all three tweens and returns the longest duration, which callers use as a delay;
	/// for durations 0.5, 0.8 and 0.3 it returns 0.8.
	/// </summary>
	public float PlayAnimation(string str)
	{
		float result = 0f;
		// Reactivated first because OnFinished deactivated them after the previous play.
		textTweenColor.gameObject.SetActive(true);
		imageTweenColor.gameObject.SetActive(true);
		rootTweenPosition.ResetToBeginning();
		rootTweenPosition.PlayForward();
		result = Mathf.Max(result, rootTweenPosition.duration);
		text.text = str;
		textTweenColor.ResetToBeginning();
		textTweenColor.PlayForward();
		result = Mathf.Max(result, textTweenColor.duration);
		imageTweenColor.ResetToBeginning();
		imageTweenColor.PlayForward();
		result = Mathf.Max(result, imageTweenColor.duration);
		return result;
	}

	private void OnFinished()
	{
		textTweenColor.gameObject.SetActive(false);
		imageTweenColor.gameObject.SetActive(false);
	}
}

public class HeroesUI : BaseUI
{
	public enum GunShopButtonState
	{
		Buy = 0,
		ChooseUpgrade = 1,
		RateMe = 2
	}

	[SerializeField]
	private GameObject scrollLeftButton;

	[SerializeField]
	private GameObject scrollRightButton;

	[SerializeField]
	private GameObject enableVideo;

	[SerializeField]
	private GameObject RedDotImage;

	[SerializeField]
	private GameObject VideoImage;

	[SerializeField]
	private Text noUpgradesLabel;

	[SerializeField]
	private Text outfitDescription;

	[SerializeField]
	private Text nextUpgradeDescription;

	[SerializeField]
	private Text installedUpgradesDescription;

	[SerializeField]
	private Image weaponProgress;

	[SerializeField]
	private Image outfitIcon;

	[SerializeField]
	private GameObject outfitInfoRoot;

	[SerializeField]
	private GameObject comingSoonRoot;

	[SerializeField]
	private GameObject enoughToBuyCell;

	[SerializeField]
	private GameObject nextUpgradeInfoNode;

	[SerializeField]
	private GameObject installedUpgradesInfoNode;

	[SerializeField]
	private GunShopButtonsControl shopButtonsControl;

	[SerializeField]
	private OutfitNameWithHeader outfitName;

	[SerializeField]
	private CenterImage centerImage;

	[SerializeField]
	private GameObject okObject;

	[SerializeField]
	private GameObject playObject;

	[SerializeField]
	private HorizontalScrollSnap horizontalScrollSnap;

	[SerializeField]
	private GameObject taskObject;

	private GunShopButtonState currentState = GunShopButtonState.ChooseUpgrade;

	public bool isStore;

	/// <summary>
	/// True while a screen-record enable request is pending, so repeated taps send no second
	/// request; the SDK callback and Open clear it.
	/// </summary>
	private bool enableVideoLock;

	private bool lockSceneOperation;

	private bool openTask;

	/// <summary>
	/// Set when a run starts from this screen. On close it decides whether the screen recording is
	/// kept, and every close resets it.
	/// </summary>
	private bool IsPlay;

	public bool isSelectedWeapon = true;

	public bool LockSceneOperation
	{
		get
		{
			return lockSceneOperation;
		}
		set
		{
			lockSceneOperation = value;
			// Either the scroll snap or its rect may be unassigned. Disabling the rect stops
			// swipes to another gun while locked.
			if (horizontalScrollSnap != null && horizontalScrollSnap.SRect != null)
			{
				horizontalScrollSnap.SRect.enabled = !lockSceneOperation;
			}
		}
	}

	public GunShopButtonState CurrentState
	{
		get
		{
			return currentState;
		}
	}

	private void Start()
	{
		enableVideo.SetActive(false);
		// Handlers are appended with Delegate.Combine. On the shared left button, both the
		// control's own back handler and SelectionHero run on a click.
		UIEventListener.Get(shopButtonsControl.RightButton).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(shopButtonsControl.RightButton).onClick, new UIEventListener.VoidDelegate(HandleOnBuyPerkButtonClicked));
		UIEventListener.Get(shopButtonsControl.CenterButton.gameObject).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(shopButtonsControl.CenterButton.gameObject).onClick, new UIEventListener.VoidDelegate(CenterButtonClicked));
		UIEventListener.Get(shopButtonsControl.SelectButton).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(shopButtonsControl.SelectButton).onClick, new UIEventListener.VoidDelegate(SelectionHero));
		UIEventListener.Get(enableVideo).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(enableVideo).onClick, new UIEventListener.VoidDelegate(EnableVideo));
		RedDotImage.gameObject.SetActive(false);
	}

	private void ShowVideoButton()
	{
		if (ScreenRecordManager.Instance.CurrentState == RecordState.waitSDKInitial)
		{
			enableVideo.gameObject.SetActive(ScreenRecordManager.Instance.ShowScreenRecordButton);
			RedDotImage.gameObject.SetActive(false);
			VideoImage.gameObject.SetActive(true);
		}
	}

	public override void OnEnable()
	{
		base.OnEnable();
		isSelectedWeapon = true;
	}

	public override void OnDisable()
	{
		base.OnDisable();
	}

	private void GunForBuxPurchased(StoreKitShopItem it)
	{
		UpdatePerksInfo();
		it.OnItemPurchased -= GunForBuxPurchased;
	}

	private void GunForBuxPurchaseFailed(StoreKitShopItem it)
	{
		it.OnItemPurchaseFailed -= GunForBuxPurchaseFailed;
	}

	private void EnableVideo(GameObject obj)
	{
		// Blocks a second request while the first SDK call is pending.
		if (!enableVideoLock)
		{
			enableVideoLock = true;
			RedDotImage.gameObject.SetActive(false);
			VideoImage.gameObject.SetActive(true);
			// Subscribed before the request starts; EnableScreenRecordState removes the
			// subscription when it fires.
			SkyNetSDKController.EnableScreenRecordState += EnableScreenRecordState;
			ScreenRecordManager.Instance.IniteScreenRecord();
		}
	}

	private void EnableScreenRecordState(bool state)
	{
		enableVideoLock = false;
		SkyNetSDKController.EnableScreenRecordState -= EnableScreenRecordState;
		Debug.LogError("EnableScreenRecordState:" + state);
		// On success marks the recorder as recording and swaps the camera icon for the red dot; on
		// failure the camera icon shows again.
		if (state)
		{
			ScreenRecordManager.Instance.CurrentState = RecordState.startRecord;
			RedDotImage.gameObject.SetActive(true);
			VideoImage.gameObject.SetActive(false);
		}
		else
		{
			RedDotImage.gameObject.SetActive(false);
			VideoImage.gameObject.SetActive(true);
		}
	}

	private void CenterButtonClicked(GameObject obj)
	{
		// Any center click stops the buy-tip pulse.
		shopButtonsControl.SetUpPurchasingStatus(false);
		// The buy branch also requires the shown weapon's level to be below zero; a Buy layout
		// with a non-negative level does nothing.
		if (shopButtonsControl.CurrentState == GunShopButtonsControl.GunShopButtonState.Buy && SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.Level < 0)
		{
			if (UIManager.Instance.CurrentScreen != null)
			{
				DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, string.Format("{0}-{1}", new object[2]
				{
					SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID,
					"GET"
				}));
			}
			HandleOnBuyPerkButtonClicked();
		}
		else if (shopButtonsControl.CurrentState == GunShopButtonsControl.GunShopButtonState.ChooseUpgrade)
		{
			SelectionHero(obj);
		}
		else if (shopButtonsControl.CurrentState == GunShopButtonsControl.GunShopButtonState.RateMe)
		{
			WriteReviewButtonClicked();
		}
	}

	private void SelectionHero(GameObject obj)
	{
		// Does nothing when the shown gun is already the profile's current gun, so repeat taps
		// replay no effects.
		if (SingletonMonoBehaviour<Profile>.Instance.GetCurrentGunID() != SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.GunId)
		{
			if (UIManager.Instance.CurrentScreen != null)
			{
				DlogManager.DlogButtonOnClick(string.Format("{0}-{1}.{2}", new string[3]
				{
					UIManager.Instance.CurrentScreen.ID.ToString(),
					SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID.ToString(),
					"Play"
				}));
			}
			// Commits the selection first, then plays feedback and refreshes the panel and tick
			// marker.
			ChooseCurrentWeapon();
			SingletonMonoBehaviour<Intro>.Instance.PlayGunBuyEffect();
			SingletonMonoBehaviour<VoiceoverManager>.Instance.Play("bought-ammo");
			UpdatePerksInfo();
			shopButtonsControl.SetCurrent();
			centerImage.SetTickObj();
		}
	}

	private void ChooseCurrentWeapon()
	{
		SingletonMonoBehaviour<GunViewController>.Instance.ChooseGun(SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.GunId);
		// Releases the scene lock one second later, not at once; this also clears a lock left by a
		// popup.
		SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate
		{
			LockSceneOperation = false;
		}, 1f);
	}

	/// <summary>
	/// Starts a level from this screen. It refuses while a run is going or when the weapon is
	/// neither bought nor in offer mode, then spends the play energy, and once the label animation
	/// ends it restarts the game and opens a pre-game screen.
	/// </summary>
	private void StartRun()
	{
		if (SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning)
		{
			return;
		}
		if (!SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.IsBought && !SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.IsOfferMode)
		{
			return;
		}
		// With too little energy no energy is spent; if CheckFreeEnergys returns false, the energy
		// alert opens and the lock is released.
		if (SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount < SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay)
		{
			if (!SingletonMonoBehaviour<Profile>.Instance.CheckFreeEnergys(FreeEnergysCallBack))
			{
				if (UIManager.Instance.CurrentScreen != null)
				{
					DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, DlogManager.ENERGY_NO_SUFFICIENT_PLAY);
				}
				UIManager.Instance.ShowEnergyAlertPopup();
				LockSceneOperation = false;
			}
			return;
		}
		// Locked before spending so further taps are ignored while the delayed start is pending.
		LockSceneOperation = true;
		if (UIManager.Instance.CurrentScreen != null)
		{
			DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, DlogManager.ENERGY_SUFFICIENT_PLAY);
		}
		DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.USE_CHARACTER_NAME, SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID));
		DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.PLAY_NUMBER, DlogManager.CurrentDate));
		SingletonMonoBehaviour<EnergyManager>.Instance.SubEnergyAmount(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay);
		float num = 0f;
		ButtonTextWithObject componentInChildren = GetComponentInChildren<ButtonTextWithObject>();
		if (componentInChildren != null)
		{
			// The returned duration becomes the restart delay; without the animation component the
			// delay stays zero.
			num = componentInChildren.PlayAnimation("-5");
		}
		// Marks that a run was started so closing the screen keeps the recording.
		IsPlay = true;
		SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate
		{
			SingletonMonoBehaviour<GameStateMachine>.Instance.Restart();
			SingletonMonoBehaviour<FyberManager>.Instance.RequestVideoAd();
			UIManager.Get(UIManager.Instance.PreGameUIScreens(1)).Open(true);
		}, num);
	}

	private void FreeEnergysCallBack(bool isOk)
	{
		if (isOk)
		{
			// The reward UI opens only when the free-energy check reports success.
			SingletonMonoBehaviour<Profile>.Instance.OpenFreeEnergysRewardUI(this, UIScreens.HeroesUI, BoosterType.Energy, 40);
		}
	}

	public override void UpdateUI()
	{
		// Any UI refresh releases the scene lock.
		LockSceneOperation = false;
	}

	public override void Open(bool isClosePreScreen = false)
	{
		base.Open(isClosePreScreen);
		enableVideoLock = false;
		// Shrinks the 3D camera viewport to the lower 92% of the screen height; close restores the
		// full rect.
		SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.GetCamera().rect = new Rect(0f, 0f, 1f, 0.92f);
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.TeleportBuddyToLobby();
		// Refreshes once for the current weapon before subscribing, so the panel is filled even if
		// no change event follows.
		HandleOnWeaponChanged(SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon);
		// Paired with the removal in CloseAndNoOpenPreWind.
		GunViewController.OnWeaponChanged += HandleOnWeaponChanged;
		SingletonMonoBehaviour<GameLayerController>.Instance.Reset();
		CheckBoughtGuns();
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ShowDecor(false);
		// In store mode an OK button replaces the play and task controls; the video toggle is
		// hidden in both modes.
		if (isStore)
		{
			playObject.SetActive(false);
			okObject.SetActive(true);
			taskObject.SetActive(false);
			enableVideo.gameObject.SetActive(false);
		}
		else
		{
			// Tasks show only outside endless mode and when openTask is set.
			taskObject.SetActive(GameModeManager.Instance.gameMode != GameModeManager.GameMode.endless && openTask);
			playObject.SetActive(true);
			okObject.SetActive(false);
			enableVideo.gameObject.SetActive(false);
		}
		SingletonMonoBehaviour<BuddyHomeAnimationController>.Instance.UpdateAnimationForWeapon(SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon);
	}

	private IEnumerator OpenBuyPushIEnumerator()
	{
		yield return new WaitForSeconds(0.3f);
		BuyPushManager.Instance.OpenBuyPush();
	}

	public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
	{
		base.CloseAndNoOpenPreWind(isSetCurrent);
		SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.GetCamera().rect = new Rect(0f, 0f, 1f, 1f);
		GunViewController.OnWeaponChanged -= HandleOnWeaponChanged;
		UIManager.Instance.OnScrollToLastSelectedWeapon();
		// Keeps the recording only when this screen started a run.
		if (!IsPlay)
		{
			ScreenRecordManager.Instance.DiscardScreenRecording();
		}
		IsPlay = false;
	}

	/// <summary>
	/// Rebuilds the info panel for the weapon shown in GunViewController, choosing one of three
	/// layouts: coming soon, negative level (buy) or owned (upgrade list).
	/// </summary>
	public void UpdatePerksInfo()
	{
		centerImage.SetTickObj();
		enoughToBuyCell.gameObject.SetActive(false);
		ShootingGun currentWeapon = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;
		// With level L the bar fills (L+1)/6: -1 gives empty, 2 gives 0.5, 5 gives full.
		weaponProgress.fillAmount = (float)(currentWeapon.Level + 1) / 6f;
		shopButtonsControl.SetUpPurchasingStatus(false);
		if (currentWeapon.IsComingSoonGun)
		{
			shopButtonsControl.SetRateMeState();
			outfitInfoRoot.SetActive(false);
			comingSoonRoot.SetActive(true);
			outfitName.UpdateState();
			return;
		}
		outfitInfoRoot.SetActive(true);
		comingSoonRoot.SetActive(false);
		// A negative level takes the buy layout and returns before the upgrade list is built.
		if (currentWeapon.Level < 0)
		{
			nextUpgradeInfoNode.SetActive(false);
			installedUpgradesInfoNode.SetActive(false);
			noUpgradesLabel.gameObject.SetActive(false);
			outfitDescription.gameObject.SetActive(true);
			outfitDescription.text = LocalisationManager.Instance.GetTextByKey(currentWeapon.GunDescription);
			shopButtonsControl.SetBuyState(currentWeapon);
			if (currentWeapon.GunPriceData.IsPriceEnough)
			{
				enoughToBuyCell.gameObject.SetActive(true);
			}
			outfitName.UpdateState();
			return;
		}
		shopButtonsControl.SetUpgradeState(InGameCurrencyType.Coins, -1f);
		nextUpgradeInfoNode.SetActive(true);
		installedUpgradesInfoNode.SetActive(true);
		outfitDescription.gameObject.SetActive(false);
		// Level 5 is the top, so there is no next perk to describe.
		if (currentWeapon.Level == 5)
		{
			nextUpgradeDescription.text = LocalisationManager.Instance.GetTextByKey("gui.gunscreen.max_out");
		}
		else
		{
			nextUpgradeDescription.text = PerkManager.PercDescriptionByLevel(currentWeapon.Level, currentWeapon);
		}
		StringBuilder stringBuilder = new StringBuilder();
		noUpgradesLabel.gameObject.SetActive(false);
		installedUpgradesDescription.gameObject.SetActive(true);
		// Lists the perks for levels 0 to 4. Those below the current level get the first colour
		// and the rest the second; at level 2, perks 0 and 1 get the first colour.
		for (int i = 0; i < 5; i++)
		{
			string text = PerkManager.PercDescriptionByLevel(i, currentWeapon);
			stringBuilder.Append((i < currentWeapon.Level) ? ("<color=\"#FFFFFFFF\">" + "• " + text + "\n</color>") : ("<color=\"#5778A6FF\">" + "• " + text + "\n</color>"));
		}

		// At level 5, GetPerkByGunLevel is not called and -1 is passed as the price.
		if (currentWeapon.Level == 5)
		{
			shopButtonsControl.SetUpgradeState(InGameCurrencyType.Coins, -1f);
		}
		else
		{
			shopButtonsControl.SetUpgradeState(currentWeapon.GetPerkByGunLevel(currentWeapon.Level).Currency, currentWeapon.GetPerkByGunLevel(currentWeapon.Level).Price);
		}
		installedUpgradesDescription.text = stringBuilder.ToString();
		outfitName.UpdateState();
	}

	private void CheckBoughtGuns()
	{
		List<string> list = new List<string>();
		foreach (ShootingGun shootingGun in SingletonMonoBehaviour<GunViewController>.Instance.ShootingGuns)
		{
			if (shootingGun.IsBought)
			{
				list.Add(shootingGun.GunId.ToString());
			}
		}
		list.Sort();
		string boughtGunIds = string.Empty;
		for (int i = 0; i < list.Count; i++)
		{
			boughtGunIds += list[i];
			if (i != list.Count - 1)
			{
				boughtGunIds += ",";
			}
		}
	}

	/// <summary>
	/// Parameterless variant: it logs buy or select, and for the upgrade layout only commits the
	/// selection, without the effects SelectionHero plays.
	/// </summary>
	private void CenterButtonClicked()
	{
		if (shopButtonsControl.CurrentState == GunShopButtonsControl.GunShopButtonState.Buy && SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.Level < 0)
		{
			if (UIManager.Instance.CurrentScreen != null)
			{
				DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, string.Format("{0}-{1}", new object[2]
				{
					SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID,
					DlogManager.BUY_CHARACTER
				}));
			}
			HandleOnBuyPerkButtonClicked();
		}
		else if (shopButtonsControl.CurrentState == GunShopButtonsControl.GunShopButtonState.ChooseUpgrade)
		{
			if (UIManager.Instance.CurrentScreen != null)
			{
				DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, string.Format("{0}-{1}", new object[2]
				{
					SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID,
					DlogManager.SELECT_CHARACTER
				}));
			}
			ChooseCurrentWeapon();
		}
		else if (shopButtonsControl.CurrentState == GunShopButtonsControl.GunShopButtonState.RateMe)
		{
			WriteReviewButtonClicked();
		}
	}

	private void WriteReviewButtonClicked()
	{
		if (UIManager.Instance.CurrentScreen != null)
		{
			DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, string.Format("{0}-{1}", new object[2]
			{
				SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID,
				"SHARE_LINK"
			}));
		}
		// Cleared before control passes to the external page.
		DlogManager.dlogPauseInfo = false;
		Application.OpenURL("https://www.facebook.com/ExampleGameCommunity/");
	}

	private void HandleOnWeaponChanged(ShootingGun gun)
	{
		// Null weapon events are ignored.
		if (gun != null)
		{
			UpdatePerksInfo();
		}
	}

	private void HandleOnBuyPerkButtonClicked(GameObject obj = null)
	{
		// Ignored while another popup or a pending run holds the lock.
		if (LockSceneOperation)
		{
			return;
		}
		if (UIManager.Instance.CurrentScreen != null)
		{
			DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, string.Format("{0}-{1}", new object[2]
			{
				SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID,
				"UPGRADE"
			}));
		}
		BaseUI baseUI = null;
		// Weapons not yet bought open the buy popup; bought ones open the upgrade popup.
		if (!SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.IsBought)
		{
			baseUI = UIManager.Get(UIScreens.BuyRolePopup);
		}
		else
		{
			baseUI = UIManager.Get(UIScreens.UpgradeRolePopup);
		}
		if (baseUI != null)
		{
			baseUI.Open();
			// The scene stays locked until the popup's OnClose runs ResetUI, which drops this
			// subscription and releases the lock.
			LockSceneOperation = true;
			baseUI.OnClose += ResetUI;
		}
	}

	private void ResetUI(BaseUI bb)
	{
		bb.OnClose -= ResetUI;
		LockSceneOperation = false;
		shopButtonsControl.SetCurrent();
		centerImage.SetTickObj();
	}

	private void OutfitPurchaseFailed(StoreKitShopItem skItem)
	{
		if (skItem != null)
		{
			skItem.OnItemPurchased -= OutfitPurchaseFailed;
		}
	}

	/// <summary>
	/// Unsubscribes itself, then plays the buy feedback, selects the gun, refreshes the panel and
	/// logs an upgrade mission event.
	/// </summary>
	private void OutfitPurchased(StoreKitShopItem skItem)
	{
		if (skItem != null)
		{
			skItem.OnItemPurchased -= OutfitPurchased;
		}
		SingletonMonoBehaviour<Intro>.Instance.PlayGunBuyEffect();
		SingletonMonoBehaviour<VoiceoverManager>.Instance.Play("bought-ammo");
		ChooseCurrentWeapon();
		UpdatePerksInfo();
		LogPerkBoughtEvent();
	}

	private void LogPerkBoughtEvent()
	{
		Gun currentWeapon = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;
		// Counts the purchase toward upgrade missions under the gun's mission event id.
		SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Upgrade, currentWeapon.MissionEventId);
		CustomDebug.Log("Perk " + MissionEventType.Upgrade + " for " + currentWeapon.MissionEventId, DebugGroup.Purchases);
	}
}
