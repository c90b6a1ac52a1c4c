// The start: the prefabs whose path's last segment names no class of the game, with the classes they carry, as the
// engine's prefab files would.
using UnityEngine;

public static class Prefabs
{
	public const string OpenedNode = "Prefabs/Map/OpenedNode";
	public const string ClosedNode = "Prefabs/Map/ClosedNode";
	public const string FirstOpenedNode = "Prefabs/Map/FirstOpenedNode";
	private const string Blank = "Prefabs/UI/Blank";
	private const string GameStarUI = "Prefabs/UI/Screens/GameStarUI";

	public static void Register()
	{
		foreach (var node in new[] { OpenedNode, ClosedNode, FirstOpenedNode })
		{
			Engine.RegisterPrefab(node, typeof(Animator), typeof(NodeNumber), typeof(MapNodeAnimatedChange), typeof(NodeRotate));
		}
		Engine.RegisterPrefab(Blank);
		Engine.RegisterPrefab("Prefabs/UI/Screens/FirstLaunchUI", typeof(FirstLaunch));
		Engine.RegisterPrefab(GameStarUI, typeof(GameStarUI), typeof(ShowTaskControl));
		Engine.RegisterPrefab("Prefabs/UI/Screens/PreGameOldUI", typeof(PreGameUI));
		Engine.RegisterPrefab("Prefabs/UI/Popups/FriendPopupUI", typeof(FriendUI));
		Engine.RegisterPrefab("Prefabs/UI/Popups/FriendInvitGiftPopup", typeof(FriendsInvitGiftPopup));
		Engine.RegisterPrefab("Prefabs/UI/Popups/SecondChanceVideoPopup", typeof(SecondChancePopup));
		Engine.RegisterPrefab("Prefabs/UI/Popups/ChallgePausePopup", typeof(PausePopup));
		Engine.RegisterPrefab("Prefabs/UI/Popups/DaillyPausePopup", typeof(PausePopup));
		Track();
		Hud();
		// Each screen's prefab holds its own id.
		foreach (UIScreens screen in System.Enum.GetValues(typeof(UIScreens)))
		{
			var ui = Resources.Load<BaseUI>(UIManager.GetEnumDes(screen));
			if (ui != null)
			{
				ui.ID = screen;
			}
		}
		// The shop screens' and the daily bonus's prefabs hold their cells (after the registrations above).
		Cells("Prefabs/UI/Screens/CoinsUI", typeof(GUIGemsShopItem), 6, "shopItemS");
		Cells("Prefabs/UI/Screens/GemsUI", typeof(GUIGemsShopItem), 6, "shopItemS");
		Cells("Prefabs/UI/Screens/EnergyUI", typeof(GUIShopItem), 3, null);
		Cells("Prefabs/UI/Screens/BonusesUI", typeof(GUIUpgradableShopItem), 8, null);
		Cells("Prefabs/UI/Popups/DailyBonusPopup", typeof(GUIDailyReward), 7, "guiRepresentations");
		// The settings popup's buttons, in the order its popupButtons list holds them.
		Children("Prefabs/UI/Popups/SettingsPopup", typeof(SettingsPopup), "popupButtons", "rateButton", "soundButton", "musicButton", "restoreButton", "redeemCodeButton", "facebookButton", "closeButton", "gameCenterButton");
		// The level's lobby shows the node's mission: three stars and three targets.
		Children(GameStarUI, typeof(ShowTaskControl), "starSprites", "star1", "star2", "star3");
		Children(GameStarUI, typeof(ShowTaskControl), "targetValues", "target1", "target2", "target3");
		// It sells the pre-game boosters: each one's buy button (a BuyPropsButton) with its price beside it.
		var quick = Resources.Load<GameObject>(GameStarUI).GetComponentInChildren<QuickPurchasesController>(true);
		var boosters = new[] { BoosterType.Headstart, BoosterType.BonusMultiplier, BoosterType.AmmoBonus };
		var boosterViews = new PreGameBooster[boosters.Length];
		var priceViews = new PreGameBoosterPrice[boosters.Length];
		for (int i = 0; i < boosters.Length; i++)
		{
			var cell = Part(quick.transform, boosters[i] + "Booster", typeof(PreGameBooster), typeof(PreGameBoosterPrice));
			var buy = Part(cell.transform, "buy", typeof(BuyPropsButton)).GetComponent<BuyPropsButton>();
			Scenes.Set(boosterViews[i] = cell.GetComponent<PreGameBooster>(), "boosterType", boosters[i]);
			Scenes.Set(boosterViews[i], "button", buy);
			Scenes.Set(priceViews[i] = cell.GetComponent<PreGameBoosterPrice>(), "boosterType", boosters[i]);
			Scenes.Set(priceViews[i], "targetButton", buy);
			Engine.FillSerializedReferences(cell);
		}
		Scenes.Set(quick, "boosterViews", boosterViews);
		Scenes.Set(quick, "boosterPriceViews", priceViews);
		// The results screen's row of buttons, as NewOfferButton indexes them.
		Children("Prefabs/UI/Screens/GameOverUI", typeof(NewOfferButton), "functionButtons", "nextButton", "homeButton", "shareButton", "heroButton", "videoButton", "offerButton", "button6", "button7", "replayButton");
		// Its weapon offer slots show their offer on a button, its labels as texts.
		foreach (var slot in new[] { "heroButton", "button6" })
		{
			var offer = Resources.Load<GameObject>("Prefabs/UI/Screens/GameOverUI").GetComponentInChildren<NewOfferButton>(true).transform.Find(slot).gameObject;
			offer.AddComponent<UnityEngine.UI.Image>();
			offer.AddComponent<UnityEngine.UI.Button>();
			var item = offer.AddComponent<OfferItem>();
			item.offerIcon = Part(offer.transform, "offerIcon", typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
			foreach (var label in new[] { "FreeIcon", "TimeText", "LoginButton", "ReceivedText" })
			{
				Scenes.Set(item, label, Part(offer.transform, label, typeof(UnityEngine.UI.Text)));
			}
			Engine.FillSerializedReferences(offer);
		}
		// Its star controller shows the run's three stars.
		Resources.Load<GameObject>("Prefabs/UI/Screens/GameOverUI").transform.Find("StarController").gameObject.AddComponent<OverStarUI>();
		Children("Prefabs/UI/Screens/GameOverUI", typeof(OverStarUI), "stars", "star1", "star2", "star3");
		// The friends list recycles rows made from its friend row prefab.
		Resources.Load<GameObject>("Prefabs/UI/Popups/FriendPopupUI").GetComponentInChildren<ListScrollView>(true).ItemObj = Resources.Load<GameObject>("Prefabs/UI/Cells/FriendItem");
		// The login popup's button is drawn with an image.
		Resources.Load<GameObject>("Prefabs/UI/Popups/FacebookLoginPopup").transform.Find("LoginButton").gameObject.AddComponent<UnityEngine.UI.Image>();
		// The feedback popup's notice fades and slides in, and so does its text.
		var notice = Resources.Load<GameObject>("Prefabs/UI/Popups/FeedbackPopup").GetComponentInChildren<ShowDialog>(true);
		notice.gameObject.AddComponent<UITweenColor>();
		notice.gameObject.AddComponent<UITweenPosition>();
		notice.transform.Find("DialogText").gameObject.AddComponent<UITweenColor>();
		// The map's badge of received invite rewards shows their count.
		Part(Resources.Load<GameObject>("Prefabs/UI/Screens/MapUI").transform.Find("GetFriendInvite"), "count", typeof(UnityEngine.UI.Text));
		// The map's log-in button waits for the log-in's answer, then shows its first-time or usual look again.
		var map = Resources.Load<GameObject>("Prefabs/UI/Screens/MapUI").transform;
		var loading = map.Find("loginBtn").gameObject.AddComponent<FacebookLoading>();
		Scenes.Set(loading, "FirstLogin", map.Find("firstLogin").gameObject);
		Scenes.Set(loading, "GeneralLogin", map.Find("normalLogin").gameObject);
		Scenes.Set(loading, "LoadingObj", Part(loading.transform, "LoadingObj"));
		// The map's energy countdown sits in its wait-for-energy mark.
		map.Find("timerText").SetParent(map.Find("waitEnergyObject"), false);
		// The heroes screen's carousel switches the hero with the screen's own scroll buttons and scroll snap; its Rambo
		// page leaves the carousel where the settings hide that hero.
		var heroes = Resources.Load<GameObject>("Prefabs/UI/Screens/HeroesUI").GetComponent<HeroesUI>();
		var carousel = heroes.gameObject.AddComponent<MainMenuWeaponSwitchControl>();
		carousel.scrollOrder = new System.Collections.Generic.List<GunID>((GunID[])System.Enum.GetValues(typeof(GunID)));
		foreach (var field in new[] { "heroesUI", "MParnt" })
		{
			Scenes.Set(carousel, field, heroes);
		}
		foreach (var field in new[] { "scrollLeftButton", "scrollRightButton" })
		{
			Scenes.Set(carousel, field, heroes.transform.Find(field).gameObject.AddComponent<UnityEngine.UI.Button>());
		}
		Scenes.Set(carousel, "horizontalScrollSnap", heroes.GetComponentInChildren<UnityEngine.UI.Extensions.HorizontalScrollSnap>(true));
		var rambo = heroes.gameObject.AddComponent<SetRambo>();
		rambo.mainMenuWeaponSwitchControl = carousel;
		rambo.ramboImage = Part(heroes.transform, "ramboImage", typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
		// The perk lists sit in their info nodes, the hero's price on the buy button.
		heroes.transform.Find("nextUpgradeDescription").SetParent(heroes.transform.Find("nextUpgradeInfoNode"), false);
		heroes.transform.Find("installedUpgradesDescription").SetParent(heroes.transform.Find("installedUpgradesInfoNode"), false);
		var heroButtons = heroes.transform.Find("shopButtonsControl");
		heroButtons.Find("priceWithIcon").SetParent(heroButtons.Find("centerButton"), false);
		// The inbox's hidden row templates: a reward's row, then a friend's.
		var inbox = Resources.Load<GameObject>("Prefabs/UI/Popups/MessagePopup").GetComponent<MessagePopup>();
		foreach (var row in new[] { typeof(MessageRewardItem), typeof(MessageFriendsItem) })
		{
			var template = Part(inbox.transform, row.Name, row);
			Engine.FillSerializedReferences(template);
			template.SetActive(false);
			inbox.messageListObject.Add((MessageItemBase)template.GetComponent(row));
		}
		// The run screen's message area announces the achievements earned; its message views are filled and hidden.
		var messages = Resources.Load<GameObject>("Prefabs/UI/Screens/GameUI").GetComponentInChildren<InGameMessageController>(true).gameObject;
		messages.AddComponent<AchievementUnlockedMessage>();
		Engine.FillSerializedReferences(messages);
		foreach (var view in messages.GetComponentsInChildren<InGameMessageInfo>(true))
		{
			view.gameObject.SetActive(false);
		}
		// The gate's unlock popup shows a picture of each zone.
		Scenes.Set(Resources.Load<GameObject>("Prefabs/UI/Popups/UnlockAreaPopup").GetComponent<UnlockAreaPopup>(), "areaSpriteNames", new System.Collections.Generic.List<string> { "Area1", "Area2", "Area3", "Area4", "Area5" });
		// The first launch's tutorial messages stay on for two seconds each.
		Scenes.Set(Resources.Load<GameObject>("Prefabs/UI/Screens/FirstLaunchUI").GetComponentInChildren<TutorialHudManager>(true), "timeToShowText", 2f);
		// The reward popup's camera prefab carries a camera.
		Resources.Load<GameObject>("Prefabs/UI/Popups/NodeRewardPopup").transform.Find("cameraPrefab").gameObject.AddComponent<Camera>();
		// So does the invite gift popup's, whose hero model is the gift's Rambo.
		var gift = Resources.Load<GameObject>("Prefabs/UI/Popups/FriendInvitGiftPopup").transform;
		gift.Find("CurrentCameraPrefab").gameObject.AddComponent<Camera>();
		gift.Find("HeroModel").gameObject.AddComponent<RamboRig>();
		Engine.FillSerializedReferences(gift.Find("HeroModel").gameObject);
		// The challenge screen's buttons, which it looks up by path.
		var challenge = Resources.Load<GameObject>("Prefabs/UI/Screens/SendChallengeUI").transform;
		Part(Part(challenge, "ChallengeInfo").transform, "SendButton");
		Part(Part(challenge, "ChallengeTitle").transform, "ReturnBtn");
		BannerLobbyAndShopParts();
		RunParts();
	}

	/// <summary>
	/// The map's banner button, the lobby's four player slots and the coins shop's double-coins cell.
	/// </summary>
	private static void BannerLobbyAndShopParts()
	{
		Part(Resources.Load<GameObject>("Prefabs/UI/Screens/MapUI").transform, "bannerButton", typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button), typeof(MapBannerInteract));
		Children(GameStarUI, typeof(GameStarUI), "playerData", "player1", "player2", "player3", "player4");
		// The double-coins cell: its buy button in the node that hides once bought, the bought text hidden until then.
		var cell = Part(Resources.Load<GameObject>("Prefabs/UI/Screens/CoinsUI").transform, "doubleCoins", typeof(GUIDoubleCoinsShopItem));
		var item = cell.GetComponent<GUIDoubleCoinsShopItem>();
		var node = Part(cell.transform, "buyButtonNode");
		Scenes.Set(item, "buyButtonNode", node);
		Scenes.Set(item, "buyButton", Part(node.transform, "buyButton", typeof(UnityEngine.UI.Button)).GetComponent<UnityEngine.UI.Button>());
		var bought = Part(cell.transform, "boughtText", typeof(UnityEngine.UI.Text));
		bought.SetActive(false);
		Scenes.Set(item, "boughtText", bought);
		Engine.FillSerializedReferences(cell);
	}

	/// <summary>
	/// The run's parts: on the run screen the combo view's labels sit in its root, hidden until a combo, and the combo
	/// titles show their messages (a message prefab whose title grows in, holds and fades) once the combo reaches 2;
	/// the headstart's coin chunks, the second chances' skip and revive bonuses, the daily bonus message and the gun sight.
	/// </summary>
	private static void RunParts()
	{
		var gameUI = Resources.Load<GameObject>("Prefabs/UI/Screens/GameUI").transform;
		var comboView = gameUI.GetComponentInChildren<GUIComboView>(true);
		var comboRoot = comboView.transform.Find("comboViewRoot");
		comboView.transform.Find("comboLabel").SetParent(comboRoot, false);
		comboView.transform.Find("titleLabel").SetParent(comboRoot, false);
		comboRoot.gameObject.SetActive(false);
		var message = Resources.Load<GUIComboMessage>("Prefabs/UI/GUIComboMessage");
		Scenes.Set(message, "messageDefaultColor", Color.white);
		Scenes.Set(message, "shadowDefaultColor", new Color(0f, 0f, 0f, 1f));
		Scenes.Set(message, "scaleTransformCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
		var titles = Part(gameUI, "comboTitles", typeof(GUIComboTitles)).GetComponent<GUIComboTitles>();
		Scenes.Set(titles, "comboView", comboView);
		Scenes.Set(titles, "messagePrefab", message.gameObject);
		Scenes.Set(titles, "delayBetweenMessages", 1f);
		Engine.FillSerializedReferences(titles.gameObject);
		// The headstart's coin run: each of its chunks holds a row of coins along the middle track.
		var coinChunk = Resources.Load<GameObject>("Chunks/Coins/Coins01/Chunk").transform;
		for (int z = -20; z < 20; z += 5)
		{
			Trigger(coinChunk, typeof(Coin), new Vector3(0f, 1f, z), Vector3.one);
		}
		// Both second chances skip a second a tap and may offer a revive bonus: coins, or an ammo or multiplier booster.
		foreach (var path in new[] { "Prefabs/UI/Popups/SecondChancePopup", "Prefabs/UI/Popups/SecondChanceVideoPopup" })
		{
			var popup = Resources.Load<GameObject>(path).GetComponent<SecondChancePopup>();
			Scenes.Set(popup, "skipSeconds", 1f);
			Scenes.Set(popup, "maxCloseTimes", 8);
			Scenes.Set(popup, "availableBonusTypes", new System.Collections.Generic.List<SaveMeBonusType> { SaveMeBonusType.Ammo, SaveMeBonusType.Multiplier });
			var bonuses = new System.Collections.Generic.List<SaveMeBonusBase>();
			foreach (var bonus in new[] { typeof(SaveMeBonusCoins), typeof(SaveMeBonusBooster) })
			{
				var part = Part(popup.transform, bonus.Name, bonus);
				Engine.FillSerializedReferences(part);
				bonuses.Add((SaveMeBonusBase)part.GetComponent(bonus));
			}
			Scenes.Set(popup, "saveMeBonuses", bonuses);
		}
		// The run screen's message area also shows the daily word's letters as they are collected; the gun sight shows
		// the reload's progress and the no-ammo warning, each control holding its parts.
		var messages = gameUI.GetComponentInChildren<InGameMessageController>(true).gameObject.AddComponent<DailyBonusMessage>();
		Scenes.Set(messages, "normalColor", Color.white);
		Scenes.Set(messages, "collectedColor", new Color(1f, 0.85f, 0f, 1f));
		var sight = Part(gameUI, "gunSight", typeof(GUIGunSightControl));
		Engine.FillSerializedReferences(sight);
		foreach (var part in new[] { "reloadProgress", "reloadingBounce" })
		{
			sight.transform.Find(part).SetParent(sight.transform.Find("reloadAmmoControl"), false);
		}
		foreach (var part in new[] { "noAmmo", "noAmmoBounce" })
		{
			sight.transform.Find(part).SetParent(sight.transform.Find("noAmmoControl"), false);
		}
	}

	/// <summary>
	/// Puts objects so named under the prefab, carrying the element type of the owner's list or array field (blank for
	/// GameObjects), listed in order in that field.
	/// </summary>
	private static void Children(string prefab, System.Type owner, string field, params string[] names)
	{
		var component = Resources.Load<GameObject>(prefab).GetComponentInChildren(owner, true);
		var info = owner.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
		var type = info.FieldType.IsArray ? info.FieldType.GetElementType() : info.FieldType.GetGenericArguments()[0];
		var items = System.Array.CreateInstance(type, names.Length);
		for (int i = 0; i < names.Length; i++)
		{
			var child = Object.Instantiate(Resources.Load<GameObject>(Blank), component.transform);
			child.name = names[i];
			items.SetValue(type == typeof(GameObject) ? (object)child : child.AddComponent(type), i);
			Engine.FillSerializedReferences(child);
		}
		info.SetValue(component, info.FieldType.IsArray ? items : System.Activator.CreateInstance(info.FieldType, items));
	}

	/// <summary>
	/// Puts count cells (item1, item2...) carrying the cell class under the screen's prefab, listed in its field listField when it has one.
	/// </summary>
	private static void Cells(string screen, System.Type cell, int count, string listField)
	{
		var template = Resources.Load<GameObject>(screen);
		var cells = new System.Collections.ArrayList();
		for (int i = 0; i < count; i++)
		{
			var copy = Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/Cells/" + cell.Name), template.transform);
			copy.name = "item" + (i + 1);
			cells.Add(copy.GetComponent(cell));
		}
		if (listField != null)
		{
			var owner = template.GetComponent<BaseUI>();
			var field = owner.GetType().GetField(listField, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			var type = field.FieldType;
			var array = cells.ToArray(type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0]);
			field.SetValue(owner, type.IsArray ? array : System.Activator.CreateInstance(type, array));
		}
	}

	/// <summary>
	/// The run's prefabs: each gun's bullet carries a body and a box; each track chunk (CSVData/ChunksData) holds a row of
	/// coins on the middle track and, past the tutorial, an obstacle of its first level component after them, as trigger boxes.
	/// </summary>
	private static void Track()
	{
		foreach (GunID gun in System.Enum.GetValues(typeof(GunID)))
		{
			Engine.RegisterPrefab("Guns/Bullets/" + gun + "/Bullet", typeof(Bullet), typeof(Rigidbody), typeof(BoxCollider));
		}
		// The start chunk is long enough for the pre-game countdown to end on it.
		Scenes.Set(Resources.Load<Chunk>("Chunks/Start/Start01/Chunk"), "chunkSize", 100f);
		foreach (var data in new[] { "Final", "Tutorial" })
		{
			foreach (var entry in Newtonsoft.Json.Linq.JArray.Parse(Resources.Load<TextAsset>("CSVData/ChunksData/" + data).text))
			{
				var chunk = Resources.Load<GameObject>((string)entry["path"]).transform;
				if (data == "Final")
				{
					var obstacle = Trigger(chunk, typeof(LevelComponentObstacle), new Vector3(0f, 1f, 10f), new Vector3(2f, 2f, 2f));
					Scenes.Set(obstacle, "componentType", System.Enum.Parse(typeof(LevelComponentType), (string)entry["components"][0]));
					// And a letter of the daily word.
					Trigger(chunk, typeof(LetterBonus), new Vector3(0f, 1f, 5f), Vector3.one);
				}
				for (int z = -15; z <= 0; z += 5)
				{
					Trigger(chunk, typeof(Coin), new Vector3(0f, 1f, z), Vector3.one);
				}
			}
		}
	}

	private static Component Trigger(Transform chunk, System.Type type, Vector3 position, Vector3 size)
	{
		var child = Object.Instantiate(Resources.Load<GameObject>(Blank), chunk);
		child.name = type.Name;
		child.transform.localPosition = position;
		var box = child.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		return child.AddComponent(type);
	}

	/// <summary>
	/// The run's screen holds the HUD: the controls manager with the controls it slides in (score, coins, gems, ammo,
	/// mayhem meter), the counters of GameScreenController in them, the in-run buy button and a timer for each ability.
	/// </summary>
	private static void Hud()
	{
		var hud = Part(Resources.Load<GameObject>("Prefabs/UI/Screens/GameUI").transform, "GameScreen", typeof(GUIGameScreenControlsManager), typeof(GameScreenController));
		var manager = hud.GetComponent<GUIGameScreenControlsManager>();
		var counters = hud.GetComponent<GameScreenController>();
		foreach (var name in new[] { "score", "coins", "gems" })
		{
			var control = Part(hud.transform, name + "Control", typeof(UIScreenPosition));
			Scenes.Set(manager, name == "score" ? "scoresControl" : name + "Control", control);
			var counter = Part(control.transform, name, typeof(DynamicCounter)).GetComponent<DynamicCounter>();
			Scenes.Set(counter, "counterLabel", Part(counter.transform, name + "Label", typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>());
			Scenes.Set(counters, name + "Counter", counter);
		}
		Scenes.Set(manager, "ammoControl", Part(hud.transform, "ammoControl", typeof(UIScreenPosition), typeof(GUIAmmoCounter)));
		Scenes.Set(manager, "mayhemControl", Part(hud.transform, "mayhemControl", typeof(UIScreenPosition), typeof(MayhemControl)));
		var timers = Part(hud.transform, "abilityTimers", typeof(AbilityTimersControl)).transform;
		foreach (var type in new[] { AbilityType.Dash, AbilityType.Magnet, AbilityType.GoldenRain, AbilityType.AirStrike })
		{
			Part(timers, type + "Timer", typeof(HUDAbilityTimer)).GetComponent<HUDAbilityTimer>().attachedAbilityType = type;
		}
		Engine.FillSerializedReferences(hud);
	}

	private static GameObject Part(Transform parent, string name, params System.Type[] components)
	{
		var child = Object.Instantiate(Resources.Load<GameObject>(Blank), parent);
		child.name = name;
		foreach (var type in components)
		{
			child.AddComponent(type);
		}
		return child;
	}
}
