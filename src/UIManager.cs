/*
 * Manages every UI screen: it loads each screen prefab from Resources by the Description of its
 * UIScreens value, keeps one instance per ID in a static map, and tracks a front-to-back
 * LinkedList of open UIs plus a history list used for back navigation. MoveFront is the usual
 * entry point when a screen comes forward. It pushes the outgoing screen onto the history and then
 * assigns CurrentScreen, whose setter updates the navigation bar, the 3D cameras, the touch button
 * and the gyro, and raises the screen events. It also picks mini-bank offers, gates starting a run
 * on energy, and queues reward popups through UIRelationshipMaintenance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.ComponentModel;
using System.Reflection;

public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Remote store-data key for the two offer indexes used by ShowMiniBank; the default there is
	/// {1, 0}.
	/// </summary>
	private const string MINI_BANK_LEVEL = "mini.bank.level";
	/// <summary>
	/// Method name passed to Invoke and CancelInvoke; it must match UnLockScene exactly.
	/// </summary>
	private const string _UnLockScene = "UnLockScene";
	/// <summary>
	/// Step used by resetAll: each node one place nearer the list front sits another 10000 units
	/// further left on x.
	/// </summary>
	public const int Z_OFFSET = 10000;

	private static UIManager instance;

	#region delegate

	/// <summary>
	/// Raised by OnScrollToLastSelectedWeapon.
	/// </summary>
	public event Action ScrollToLastSelectedWeaponEvent;
	/// <summary>
	/// Raised at the end of every non-null CurrentScreen assignment, even when the screen is
	/// unchanged.
	/// </summary>
	public event Action<UIScreens> OnChangeScreenTransitionStarted;
	/// <summary>
	/// Raised only when the assigned screen differs from the current one.
	/// </summary>
	public event Action<UIScreens> OnChangeCurrentScreen;
	public event Action<UIScreens> OnScreenChanged;

	#endregion

	#region properties

	private BaseUI currentScreen;
	[SerializeField]
	public ExcessiveManager excessiveManager;
	[SerializeField]
	public ExcessiveBlack excessiveBlack;
	[SerializeField] private GameObject touchButton;

	/// <summary>
	/// Copy of the current screen ID, written by the CurrentScreen setter.
	/// </summary>
	[SerializeField] private UIScreens uiscreen;
	/// <summary>
	/// IDs kept in step with mPreWindowStack by AddWindowToStack and RemoveSceneById; removal takes
	/// the first matching ID.
	/// </summary>
	public List<UIScreens> screens = new List<UIScreens>();

	[SerializeField] private Camera uiCamera;

	[SerializeField] public NavigationBarManager navigationBar;

	/// <summary>
	/// Filled with built-in defaults by CheckCameras the first time it finds the list empty.
	/// </summary>
	[SerializeField] private List<ScreenCamerasConfig> cameraConfigs;

	[SerializeField] private GameObject ShieldUIPopus;

	#endregion

	/// <summary>
	/// History of earlier windows, most recent last; static, so shared across manager instances.
	/// </summary>
	public static List<BaseUI> mPreWindowStack = new List<BaseUI>();
	#region static

	/// <summary>
	/// Open UIs ordered front to back: First is the frontmost.
	/// </summary>
	private static LinkedList<BaseUI> openedUIs = new LinkedList<BaseUI>();
	/// <summary>
	/// One cached instance per screen ID, filled by Get&lt;T&gt; on first request and cleared per
	/// ID by ClearSceneById.
	/// </summary>
	private static Dictionary<UIScreens, BaseUI> opendUIMap = new Dictionary<UIScreens, BaseUI>();

	public static UIManager Instance
	{
		get
		{
			if (null == instance)
			{
				instance = Utils.FindObject<UIManager>();
			}

			return instance;
		}
	}

	/// <summary>
	/// Falls back to the first Camera among the children when the serialized field is empty.
	/// </summary>
	public Camera UICamera
	{
		get
		{
			if (uiCamera == null)
			{
				uiCamera = GetComponentInChildren<Camera>();
			}

			return uiCamera;
		}
	}

	public BaseUI CurrentScreen
	{
		get
		{
			return currentScreen;
		}
		// Null is ignored. Names containing "Popup" skip the navigation bar and camera work, so
		// the screen underneath keeps its setup. Only the node-info object, gyro, cameras and
		// navigation bar are handled for full screens.
		set
		{
			if (value != null)
			{
				if (currentScreen != value)
				{
					if (OnChangeCurrentScreen != null)
					{
						OnChangeCurrentScreen(value.ID);
					}
					DlogManager.DlogCustomEvent(DlogManager.BUTTON_OCCURRENCES, "Screens", value.ID.ToString());
				}
				// Captured before overwrite so CheckCameras can compare the old and new screen for
				// the gyro rule.
				BaseUI previousScreen = currentScreen;
				currentScreen = value;
				DlogManager.CurrentSceneName = value.ID.ToString();
				if (!value.ToString().Contains ("Popup")) {
					// Looked up once under the UI camera by child name, then cached; it is shown
					// only on MapUI.
					if (null == nodeInfoObject) {
						nodeInfoObject = uiCamera.transform.FindChild("GUINodeInfo").gameObject;
						nodeInfoObject.SetActive(value.ID == UIScreens.MapUI);
					} else {
						nodeInfoObject.SetActive(value.ID == UIScreens.MapUI);
					}

					CheckCameras(currentScreen.ID, previousScreen);

					if (value.showNavigationBar)
					{
						if (!navigationBar.gameObject.activeSelf)
						{
							OnShowNavigation();
						}

						// Title is refreshed, and both tweens replay from the start on every
						// full-screen change, even if the bar was already visible.
						navigationBar.title.text = currentScreen.GetNavigationbarTitle();

						UITweenPosition titleTween = navigationBar.title.GetComponent<UITweenPosition>();
						if (titleTween != null)
						{
							titleTween.ResetToBeginning();
							titleTween.PlayForward();
						}

						UITweenPosition upBackButtonTween = navigationBar.upBackButton.GetComponent<UITweenPosition>();
						if (upBackButtonTween != null)
						{
							upBackButtonTween.ResetToBeginning();
							upBackButtonTween.PlayForward();
						}
					}
					else
					{
						OnHideNavigation();
					}
				} else {
					// A BuyRolePopup opened directly over GameOverUI (second-to-last in history)
					// hides the bar.
					if (currentScreen.ID == UIScreens.BuyRolePopup && mPreWindowStack.Count > 1 && mPreWindowStack [mPreWindowStack.Count - 2].ID == UIScreens.GameOverUI) {
						OnHideNavigation ();
					}
					if (roleCamera != null) {
						// The role camera renders only behind the two role popups.
						roleCamera.enabled = (currentScreen.ID == UIScreens.BuyRolePopup || currentScreen.ID == UIScreens.UpgradeRolePopup);
					}
				}
				uiscreen = currentScreen.ID;

				touchButton.SetActive(value.ID == UIScreens.GameUI || value.ID == UIScreens.FirstLaunchUI);

				if (OnChangeScreenTransitionStarted != null)
				{
					OnChangeScreenTransitionStarted(currentScreen.ID);
				}
			}
		}
	}

	/// <summary>
	/// Pushes a window onto the history; if already present it is moved to the top, so each window
	/// appears at most once.
	/// </summary>
	public void AddWindowToStack(BaseUI wnd)
	{
		if (!mPreWindowStack.Contains(wnd)) {
			mPreWindowStack.Add (wnd);
			screens.Add (wnd.ID);
		} else {
			mPreWindowStack.Remove (wnd);
			RemoveSceneById (wnd.ID);
			mPreWindowStack.Add (wnd);
			screens.Add (wnd.ID);
		}
	}

	/// <summary>
	/// Pops the top history entry; the list indexer throws on an empty history.
	/// </summary>
	public void RemoveAtStack()
	{
		BaseUI wnd = mPreWindowStack [mPreWindowStack.Count - 1];
		mPreWindowStack.Remove(wnd);
		RemoveSceneById (wnd.ID);
	}

	public void RemoveStack()
	{
	}

	/// <summary>
	/// Pops the top of the history. If that entry is the current screen it is discarded and the
	/// search recurses. Example: history [MapUI, HeroesUI] with HeroesUI current gives MapUI, and
	/// both entries are removed. Returns null once the history is empty.
	/// </summary>
	public BaseUI GetPreWindow()
	{
		if (mPreWindowStack.Count > 0) {
			BaseUI wnd = mPreWindowStack [mPreWindowStack.Count - 1];
			RemoveSceneById (wnd.ID);
			mPreWindowStack.Remove(wnd);
			if (CurrentScreen == wnd) {
				return GetPreWindow ();
			}
			return wnd;
		}

		return null;
	}

	/// <summary>
	/// GetPreWindow has already popped the returned window. RemoveAtStack then pops whatever is on
	/// top after Open has run. The history must not be empty here.
	/// </summary>
	public void OpenPreScreen(bool closePreScreen = true)
	{
		GetPreWindow ().Open (closePreScreen);
		RemoveAtStack ();
	}

	/// <summary>
	/// Loads the screen on first use, then opens it.
	/// </summary>
	public void OpenScreen(UIScreens uiScreenId, bool closePreScreen = true)
	{
		Get (uiScreenId).Open (closePreScreen);
	}

	/// <summary>
	/// List.Remove drops only the first matching ID.
	/// </summary>
	private void RemoveSceneById(UIScreens id)
	{
		screens.Remove (id);
	}

	/// <summary>
	/// Only the first matching window is destroyed; later duplicates stay. It is also removed from
	/// opendUIMap, so a later Get of this ID creates a new instance.
	/// </summary>
	public void ClearSceneById(UIScreens id)
	{
		// The cached count l stays correct because the loop exits right after its single RemoveAt.
		for (int i = 0, l = mPreWindowStack.Count; i < l; i++) {
			if (mPreWindowStack [i].ID == id) {
				BaseUI wind = mPreWindowStack [i];
				// Hidden first because Destroy only takes effect at the end of the frame.
				wind.gameObject.SetActive (false);
				Destroy (wind.gameObject);
				opendUIMap.Remove (id);
				mPreWindowStack.RemoveAt (i);
				break;
			}
		}

		// The ID is removed from screens even when no window matched.
		RemoveSceneById(id);
	}

	/// <summary>
	/// Open(false) keeps the current screen open beneath the popup.
	/// </summary>
	public void ShowEnergyAlertPopup()
	{
		if (GUIRefillEnergyPopup.ShouldShowRefillPopup)
		{
			Get(UIScreens.EnergyRefillPopup).Open(false);
		}
		else
		{
			Get(UIScreens.EnergyAlertPopup).Open(false);
		}
	}

	/// <summary>
	/// Activates the bar and sets its sibling index one past the frontmost open UI. In Unity UI a
	/// later sibling draws on top.
	/// </summary>
	public void OnShowNavigation()
	{
		navigationBar.gameObject.SetActive(true);
		LinkedListNode<BaseUI> node = openedUIs.First;
		if (node != null)
		{
			navigationBar.gameObject.transform.SetSiblingIndex(node.Value.gameObject.transform.GetSiblingIndex() + 1);
		}

		if (navigationBar.OnOpen != null)
			navigationBar.OnOpen(navigationBar);
	}

	/// <summary>
	/// Does not deactivate the bar itself; hiding is left to the OnClose handler.
	/// </summary>
	public void OnHideNavigation()
	{
		if (navigationBar.OnClose != null)
			navigationBar.OnClose(navigationBar);
	}

	public void OnScrollToLastSelectedWeapon()
	{
		if (ScrollToLastSelectedWeaponEvent != null)
		{
			ScrollToLastSelectedWeaponEvent();
		}
	}

	private GameObject nodeInfoObject;

	/// <summary>
	/// Order matters. The UI is unlinked, raised to the last sibling if others are open, then
	/// placed first in openedUIs. The outgoing screen is pushed to history, and optionally closed,
	/// before CurrentScreen is reassigned. Assigning first would push the new screen instead.
	/// </summary>
	public void MoveFront(BaseUI ui, bool isClosePreScreen)
	{
		Remove(ui);
		LinkedListNode<BaseUI> node = openedUIs.First;
		if (node != null)
		{
			// An index of childCount is past the end, so Unity places the UI as the last sibling.
			ui.gameObject.transform.SetSiblingIndex(transform.childCount);
		}

		openedUIs.AddFirst(ui);
		if (currentScreen != null)
		{
			AddWindowToStack (currentScreen);
			if (isClosePreScreen) {
				currentScreen.CloseAndNoOpenPreWind(false);
			}
		}

		CurrentScreen = ui;
	}

	/// <summary>
	/// Sends a UI to the back of the order list only; sibling index and CurrentScreen are
	/// untouched.
	/// </summary>
	public static void MoveBehind(BaseUI ui)
	{
		Remove(ui);

		openedUIs.AddLast(ui);
	}

	public static void Remove(BaseUI ui)
	{
		openedUIs.Remove(ui);
	}

	/// <summary>
	/// Walks from a node toward the list front, setting x to 0, -10000, -20000 and so on as index
	/// grows by 1 per step.
	/// </summary>
	private static void resetAll(LinkedListNode<BaseUI> node, int index)
	{
		if (node == null)
		{
			return;
		}

		node.Value.transform.localPosition = new Vector3(-index * Z_OFFSET, 0, 0);
		LinkedListNode<BaseUI> n = node.Previous;
		resetAll(n, index + 1);
	}

	/// <summary>
	/// Creates the instance on first request and caches it. A null from NewInstance is cached too,
	/// so later calls return null without reloading. The cast throws if the cached instance is not
	/// a T.
	/// </summary>
	public static T Get<T>(UIScreens page) where T : BaseUI
	{
		BaseUI wnd = null;
		if (!opendUIMap.TryGetValue(page, out wnd))
		{
			wnd = NewInstance<T>(page);
			opendUIMap.Add(page, wnd);
		}

		return (T)(object)wnd;
	}

	/// <summary>
	/// Lookup only; returns null when this ID was never created, and never instantiates.
	/// </summary>
	public static BaseUI GetByOpen(UIScreens page)
	{

		BaseUI wnd = null;
		if (opendUIMap.ContainsKey(page)) {
			return opendUIMap [page];
		}
		return wnd;
	}

	/// <summary>
	/// Stamps the requested ID onto the instance on every call.
	/// </summary>
	public static  BaseUI Get(UIScreens page)
	{
		BaseUI wnd = Get<BaseUI>(page);
		wnd.ID = page;

		return wnd;
	}

	/// <summary>
	/// Instantiates the prefab under the manager and stretches it to fill the parent: anchors 0..1,
	/// zero size delta and position. It stays inactive until opened. Returns null when the prefab
	/// or its BaseUI is missing.
	/// </summary>
	private static T NewInstance<T>(UIScreens page) where T : BaseUI
	{
		String path = GetEnumDes(page);
		var prefab = Resources.Load(path);
		GameObject instance = null;
		if (prefab == null)
		{
			Debug.LogError("not find path = "+path);
			return (T)(object)null;
		}

		instance = Instantiate(prefab) as GameObject;
		RectTransform rt = instance.GetComponent<RectTransform>();
		rt.parent = Instance.transform;
		rt.localScale = Vector3.one;
		rt.anchorMin = new Vector2 (0, 0);
		rt.anchorMax = new Vector2 (1, 1);
		rt.sizeDelta = new Vector2 (0, 0);
		rt.anchoredPosition = new Vector2 (0, 0);
		instance.SetActive(false);

		BaseUI i = instance.GetComponent<BaseUI>();
		if (null == i)
		{
			Debug.LogError("UI预设中未找到BaseUI脚本！");
			return (T)(object)null;
		}

		return i as T;
	}

	/// <summary>
	/// Returns the DescriptionAttribute text of the enum member, or the member name when it has
	/// none; for example, a member MapUI without the attribute yields "MapUI".
	/// </summary>
	public static string GetEnumDes(Enum en)
	{
		Type type = en.GetType();

		MemberInfo[] memInfo = type.GetMember(en.ToString());
		if (memInfo != null && memInfo.Length > 0)
		{

			object[] attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

			if (attrs != null && attrs.Length > 0)
			{

				return ((DescriptionAttribute)attrs[0]).Description;
			}
		}

		return en.ToString();
	}

	/// <summary>
	/// Gyro rule: entering any screen outside FirstLaunchUI, HeroesUI and GameStarUI turns it off.
	/// It is turned on only when moving from outside that set into it. Moving between two members
	/// of the set leaves it unchanged.
	/// </summary>
	private void CheckCameras(UIScreens screenID, BaseUI previousScreen)
	{
		//		Gyro freedom per screen view:
		//		HeroesUI - YES
		//		FirstLaunchUI - YES
		//		GameOverUI - NO
		//		GameStarUI - YES
		//		GameUI - NO
		//		GiftRewardScreenUI - NO
		//		LuckyMidPointPopup - NO
		//		MapUI - NO
		//		PreGameUI - NO
		//		SalesmanMidPointPopup - NO

		if (screenID != UIScreens.FirstLaunchUI &&
			screenID != UIScreens.HeroesUI && 
			screenID != UIScreens.GameStarUI )
		{
			SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.GyroControl.IsGyroActive = false;
		}
		if(previousScreen!=null)
		{
			if(
				previousScreen.ID != UIScreens.FirstLaunchUI &&
				previousScreen.ID != UIScreens.HeroesUI &&
				previousScreen.ID != UIScreens.GameStarUI)
			{
				if(screenID==UIScreens.FirstLaunchUI||
					screenID==UIScreens.HeroesUI||
					screenID==UIScreens.GameStarUI)
				{
					SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.GyroControl.IsGyroActive = true;
				}
			}
		}

		if (cameraConfigs.Count == 0)
		{
			cameraConfigs.Add(new ScreenCamerasConfig() { screen = UIScreens.MapUI, showMapCamera = true});
			cameraConfigs.Add(new ScreenCamerasConfig() { screen = UIScreens.HeroesUI, showFxCamera = true, showIngameCamera = true});
			cameraConfigs.Add(new ScreenCamerasConfig() { screen = UIScreens.GameStarUI, showFxCamera = true, showIngameCamera = true});
			cameraConfigs.Add(new ScreenCamerasConfig() { screen = UIScreens.PreGameUI, showFxCamera = true, showIngameCamera = true});
			cameraConfigs.Add(new ScreenCamerasConfig() { screen = UIScreens.PreGameChallgeReplayUI, showFxCamera = true, showIngameCamera = true});
			cameraConfigs.Add(new ScreenCamerasConfig() { screen = UIScreens.PreGameOldUI, showFxCamera = true, showIngameCamera = true});
			cameraConfigs.Add(new ScreenCamerasConfig() { screen = UIScreens.GameUI, showFxCamera = true, showIngameCamera = true});
			cameraConfigs.Add(new ScreenCamerasConfig() { screen = UIScreens.GameOverUI, showResultCamera = true});
			cameraConfigs.Add(new ScreenCamerasConfig() { screen = UIScreens.GiftRewardScreenUI, showResultCamera = true});
			cameraConfigs.Add(new ScreenCamerasConfig() { screen = UIScreens.FirstLaunchUI, showFxCamera = true, showIngameCamera = true});
		}

		// Screens without an entry get a fresh default config.
		ScreenCamerasConfig cameraConfig = cameraConfigs.Find(x => x.screen == screenID);
		if (cameraConfig == null)
		{
			cameraConfig = new ScreenCamerasConfig();
		}

		SingletonMonoBehaviour<FullScreenFXManager>.Instance.RenderCamera.enabled = cameraConfig.showFxCamera;
		SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.GetCamera().enabled = cameraConfig.showIngameCamera;
		BuddyGameOverRenderControl.Instance.renderCamera.enabled = cameraConfig.showResultCamera;
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.MapCameraControl.MainMapCamera.enabled = cameraConfig.showMapCamera;
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.MapCameraControl.ScrollMapCamera.enabled = cameraConfig.showMapCamera;

		// With no 3D camera enabled the UI camera clears to a solid color; otherwise it clears
		// depth only and draws over the 3D cameras.
		if (!cameraConfig.showFxCamera && !cameraConfig.showIngameCamera && !cameraConfig.showResultCamera && !cameraConfig.showMapCamera)
		{
			uiCamera.clearFlags = CameraClearFlags.SolidColor;
		}
		else
		{
			uiCamera.clearFlags = CameraClearFlags.Depth;
		}
	}

	#endregion region

	#region shield ui

	/// <summary>
	/// Shows the shield and starts a 10-second auto-hide. HideShieldUIPopus hides it early without
	/// stopping that timer.
	/// </summary>
	public void ShowShieldUIPopus()
	{
		ShieldUIPopus.gameObject.SetActive(true);
		StartCoroutine (LoadSieldClose ());
	}

	IEnumerator LoadSieldClose()
	{
		yield return new WaitForSeconds (10);
		ShieldUIPopus.gameObject.SetActive(false);
	}

	public void HideShieldUIPopus()
	{
		ShieldUIPopus.gameObject.SetActive(false);
	}


	#endregion  shield ui	

	#region mini Bank

	public void ShowNoGemsPopup(int needAmount, ShopItem item)
	{
		ShowMiniBank(needAmount, InGameCurrencyType.Gems, item);
	}

	public void ShowNoCoinsPopup(int needAmount, ShopItem item)
	{
		ShowMiniBank(needAmount, InGameCurrencyType.Coins, item);
	}

	/// <summary>
	/// Pending shop items are checked first. Offers whose Quantity covers needAmount are sorted by
	/// ascending Tier, and the two level indexes are clamped into range. Example: three offers with
	/// levels [1, 0] pick the second and first, which differ, so the double popup opens. A single
	/// offer clamps both to 0, so the single popup opens. With no offer nothing opens.
	/// </summary>
	public void ShowMiniBank(int needAmount, InGameCurrencyType currency, ShopItem item)
	{
		// Check if there are not received items.
		SingletonMonoBehaviour<ShopManager>.Instance.CheckForNotReceivedItems();

		// The list must hold at least two entries, since index 1 is read below.
		var levels = SwrveCustomResourceManager.GetTList(SwrveCustomResourceManager.STORE_DATA_KEY, MINI_BANK_LEVEL, new List<int> { 1, 0 });
		var possibleShopItems = new List<StoreKitShopItem>();
		switch (currency)
		{
		case InGameCurrencyType.Coins:
			possibleShopItems.AddRange(SingletonMonoBehaviour<ShopManager>.Instance.AvailableCoins.FindAll((x) =>
				{
					return x.Quantity >= needAmount; 
				}));
			break;
		case InGameCurrencyType.Gems:
			possibleShopItems.AddRange(SingletonMonoBehaviour<ShopManager>.Instance.AvailableGems.FindAll((x) =>
				{
					return x.Quantity >= needAmount; 
				}));
			break;
		default:
			CustomDebug.LogError("WRONG CURRENCY TYPE FOR MINIBANK");
			break;
		}

		if (possibleShopItems != null && possibleShopItems.Count > 0)
		{
			possibleShopItems.Sort((a, b) => { return a.Tier.CompareTo(b.Tier); });
			var level1 = possibleShopItems[Mathf.Clamp(levels[0], 0, possibleShopItems.Count - 1)];
			var level2 = possibleShopItems[Mathf.Clamp(levels[1], 0, possibleShopItems.Count - 1)];
			bool isDouble = (level1 != level2);

			if (isDouble)
			{
				MiniBankDoublePopup doublePopup = Get(UIScreens.MiniBankDoublePopup) as MiniBankDoublePopup;
				if (doublePopup != null)
				{
					doublePopup.SetUpMiniBank(new List<StoreKitShopItem>() { level1, level2 }, item);
				}
				doublePopup.Open(false);
			}
			else
			{
				MiniBankPopup popup = Get(UIScreens.MiniBankPopup) as MiniBankPopup;
				if (popup != null)
				{
					popup.SetUpMiniBank(level1, item);
				}
				popup.Open(false);
			}
		}
	}

	#endregion

	public void StartScreen()
	{
		StartCoroutine(TryShowStartScreen());
	}

	/// <summary>
	/// Set once by the splash fade-out event and never reset, so later start screens do not wait.
	/// </summary>
	private bool isSplashIntroWasShowed;

	private void OnEnable()
	{
		SplashLoader.SplashIntroFadeOut += SplashIntroFadeOut;
	}

	private void OnDisable()
	{
		// Drops a pending auto-unlock so it cannot fire while disabled.
		CancelInvoke (_UnLockScene);
		SplashLoader.SplashIntroFadeOut -= SplashIntroFadeOut;
	}

	private void SplashIntroFadeOut()
	{
		isSplashIntroWasShowed = true;
	}

	/// <summary>
	/// Map decor is shown before waiting. The coroutine then polls once per frame until the splash
	/// has faded. MapUI opens from MissionComplete onward, FirstLaunchUI otherwise, closing the
	/// previous screen.
	/// </summary>
	private  IEnumerator TryShowStartScreen()
	{
		if (SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState >= FirstLaunchStates.NodeLaunched)
		{
			SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ShowDecor(true, null);
		}

		while (!isSplashIntroWasShowed)
		{
			yield return null;
		}

		if (SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState >= FirstLaunchStates.MissionComplete)
		{
			Get(UIScreens.MapUI).Open(false);
		}
		else
		{
			Get(UIScreens.FirstLaunchUI).Open(true);
		}

		yield return null;
	}

	#region gate of level
	/// <summary>
	/// Passes the gate parameters to the cached unlock popup, then opens it over the current
	/// screen.
	/// </summary>
	public void ShowUnlockPopup(int currentZone, int keysToOpenThisGate, NodeTypes nodetype, PriceTierManager.PriceTier price)
	{
		UnlockAreaPopup ui = Get(UIScreens.UnlockAreaPopup) as UnlockAreaPopup;
		if(ui!=null)
		{
			ui.SetUnclockConfig(currentZone,keysToOpenThisGate,nodetype,price);
		}
		ui.Open(false);
	}
		
	#endregion


	#region UI ETCBlock Manager

	[SerializeField]
	public GameObject lockPlanel;
	public Camera roleCamera;
	/// <summary>
	/// With auto-unlock the panel hides after 2 seconds. The timer restarts on each call, so only
	/// the latest lock counts. Calling with isLock false does not cancel a pending timer.
	/// </summary>
	public void lockScene(bool isLock, bool needAutoUnLock = false)
	{
		lockPlanel.SetActive (isLock);
		if (needAutoUnLock && isLock) {
			CancelInvoke (_UnLockScene);
			Invoke (_UnLockScene, 2);
		}
	}

	private void UnLockScene()
	{
		lockPlanel.SetActive(false);
	}

	List<NodeReward> saveRewards = new List<NodeReward>();
	/// <summary>
	/// Queues a reward and tries to show the oldest one. When defaultSystemReward is true,
	/// TempReward returns null and that null is queued.
	/// </summary>
	public void OpenReward(int ammount, InGameCurrencyType _rewardType = InGameCurrencyType.Gems, bool defaultSystemReward = false)
	{
		NodeReward reward = TempReward (_rewardType, ammount, defaultSystemReward);
		saveRewards.Add (reward);
		GetTodayFirstReward (null);
	}

	private NodeReward TempReward(InGameCurrencyType _rewardType, int ammount, bool defaultSystemReward = false)
	{
		if (!defaultSystemReward) {
			if (_rewardType == InGameCurrencyType.Gems) {
				return new GemsReward () {
					Amount = ammount,
				};
			} else {
				return new CoinsReward () {
					Amount = ammount,
				};
			}
		}
		return null;
	}

	/// <summary>
	/// Shows at most one queued reward per call. If CanOpenUI refuses because a conflicting popup
	/// is current, it registers this method to run when that popup closes. CloseUI then passes the
	/// closed UI in as obj, and this method unsubscribes itself from obj.
	/// </summary>
	private void GetTodayFirstReward(BaseUI obj)
	{
		if (saveRewards.Count > 0) {
			bool able = UIRelationshipMaintenance.CanOpenUI (Instance.CurrentScreen, UIScreens.NodeRewardPopup, GetTodayFirstReward);
			if (able) {
				NodeRewardPopup ui = Get(UIScreens.NodeRewardPopup) as NodeRewardPopup;
				ui.CustomTitle = LocalisationManager.Instance.GetTextByKey ("tutorial.reward_popup_title");
				ui.CustomReward = saveRewards [0];
				saveRewards.RemoveAt (0);
				ui.Open (false);
			}
		}
		if (obj != null) {
			obj.OnClose -= GetTodayFirstReward;
		}
	}

	/// <summary>
	/// 系统弹框
	/// </summary>
	/// <param name="content">写入内容</param>
	/// <param name="title">标题</param>
	/// <param name="btnLabel">按钮上显示的内容</param>
	/// <param name="callback">回调</param>
	/// <param name="mood">类型</param>
	public void OpenDialog(string content, string title = "gui.DialogPopup.title", string btnLabel = "OK", Action<bool> callback = null, DialogMood mood = DialogMood.Common, DialogType type = DialogType.other, List<Action<BaseUI>> _event = null)
	{
		// The cached dialog instance is reused, and CloseUI is subscribed on every open. Extra
		// handlers are queued to run when the dialog closes.
		DialogPopup ui = Get<DialogPopup>(UIScreens.DialogPopup);
		ui.OpenOK(content, title, btnLabel, callback, mood, type);

		ui.OnClose += UIRelationshipMaintenance.CloseUI;
		ui.ID = UIScreens.DialogPopup;
		if (_event != null) {
			UIRelationshipMaintenance.AddUIEvent (UIScreens.DialogPopup, _event);
		}
	}

	#endregion
		
	#region ETCBLock PreGameUIScreens PauseScreens Return UIScreens & HasPause 

	/// <summary>
	/// 0 maps to PreGameOldUI, 1 to PreGameUI, and any other value to PreGameChallgeReplayUI.
	/// </summary>
	public UIScreens PreGameUIScreens(int preGameState = 1)
	{
		if (preGameState == 0)
		{
			return UIScreens.PreGameOldUI;
		}
		else if(preGameState == 1)
		{
			return UIScreens.PreGameUI;
		}
		else
		{
			return UIScreens.PreGameChallgeReplayUI;
		}
	}

	/// <summary>
	/// Requires CurrentScreen to be set.
	/// </summary>
	public bool HasPreGame{
		get{
			return CurrentScreen.ID == UIScreens.PreGameUI || CurrentScreen.ID == UIScreens.PreGameOldUI || CurrentScreen.ID == UIScreens.PreGameChallgeReplayUI;
		}
	}

	/// <summary>
	/// DaillyState false gives DaillyPausePopup. When it is true, endless mode gives PausePopup and
	/// other modes give ChallgePausePopup.
	/// </summary>
	public UIScreens PauseScreens()
	{
		return OnLineSetting.instance.DaillyState ? (GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless ? UIScreens.PausePopup : UIScreens.ChallgePausePopup) : UIScreens.DaillyPausePopup;
	}

	public bool HasPause(UIScreens uid)
	{
		return uid == UIScreens.ChallgePausePopup || uid == UIScreens.PausePopup || uid == UIScreens.DaillyPausePopup;
	}
	#endregion


	#region PreGameUIScreens PlayEvent

	/// <summary>
	/// Logs "&lt;screen&gt;-&lt;gun&gt;.&lt;playEvent&gt;", re-selects the current gun, then tries
	/// to start the run.
	/// </summary>
	public bool PlayStart(Action<bool> _event, string playEvent = "play", ButtonTextWithObject playEnergyObject = null, bool JustStart = false, bool resetChallge =false)
	{
		if (Instance.CurrentScreen != null)
		{
			DlogManager.DlogButtonOnClick(string.Format("{0}-{1}.{2}", Instance.CurrentScreen.ID.ToString(), SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID.ToString(), playEvent));
		}
		ChooseCurrentWeapon();
		return StartRun (_event, playEnergyObject, JustStart, resetChallge);
	}

	private void ChooseCurrentWeapon()
	{
		SingletonMonoBehaviour<GunViewController>.Instance.ChooseGun(SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.GunId);
		SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
			{
			}, 1.0f);
	}

	/// <summary>
	/// Returns true only when a run is actually scheduled. It returns false when a run is in
	/// progress, when the weapon is neither bought nor in offer mode, or when energy is short.
	/// Energy is deducted at once. The restart waits for the energy animation, for example "-5"
	/// when a play costs 5. Then the replay or normal pre-game screen opens.
	/// </summary>
	private bool StartRun(Action<bool> _event, ButtonTextWithObject playEnergyObject = null, bool JustStart = false, bool resetChallge =false)
	{
		bool result = false;
		if (SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState != GameState.IsRunning)
		{
			if (SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.IsBought || SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.IsOfferMode)
			{
				if (SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount < SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay)
				{
					if (!SingletonMonoBehaviour<Profile>.Instance.CheckFreeEnergys (_event)) {
						if (Instance.CurrentScreen != null) {
							DlogManager.DlogButtonOnClick(Instance.CurrentScreen.ID, DlogManager.ENERGY_NO_SUFFICIENT_PLAY);
						}
						Instance.ShowEnergyAlertPopup();
						// The mode is switched when the energy alert is shown instead of starting.
						GameModeManager.Instance.gameMode = GameModeManager.GameMode.mark;
					}
				}
				else
				{
					if (Instance.CurrentScreen != null)
					{
						DlogManager.DlogButtonOnClick(Instance.CurrentScreen.ID, DlogManager.ENERGY_SUFFICIENT_PLAY);
					}
					DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.USE_CHARACTER_NAME, SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID));
					DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.PLAY_NUMBER, DlogManager.CurrentDate));
					SingletonMonoBehaviour<DRAROLIXScreenShotManager>.Instance.StartGame();

					SingletonMonoBehaviour<EnergyManager>.Instance.SubEnergyAmount(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay);

					float delay = 0f;
					if (playEnergyObject != null && SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay > 0)
						delay = playEnergyObject.PlayAnimation("-" + SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay);

					result = true;


					SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
						{
							SingletonMonoBehaviour<GameStateMachine>.Instance.Restart();
							
							// Request video ad when restart.
							SingletonMonoBehaviour<FyberManager>.Instance.RequestVideoAd();

							if (JustStart) {
								Get(UIScreens.PreGameChallgeReplayUI).Open (true);
							} else {
								Get(UIScreens.PreGameUI).Open (true);
							}
						}, delay);
				}
			}
		}
		return result;
	}
	#endregion
}
