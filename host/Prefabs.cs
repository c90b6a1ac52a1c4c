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
		Cells("Prefabs/UI/Screens/CoinsUI", typeof(GUIGemsShopItem), 1, "shopItemS");
		Cells("Prefabs/UI/Screens/GemsUI", typeof(GUIGemsShopItem), 6, "shopItemS");
		Cells("Prefabs/UI/Screens/EnergyUI", typeof(GUIShopItem), 3, null);
		Cells("Prefabs/UI/Screens/BonusesUI", typeof(GUIUpgradableShopItem), 8, null);
		Cells("Prefabs/UI/Popups/DailyBonusPopup", typeof(GUIDailyReward), 7, "guiRepresentations");
		// The settings popup's buttons, in the order its popupButtons list holds them.
		Children("Prefabs/UI/Popups/SettingsPopup", typeof(SettingsPopup), "popupButtons", "rateButton", "soundButton", "musicButton", "restoreButton", "redeemCodeButton", "facebookButton", "closeButton", "gameCenterButton");
		// The level's lobby shows the node's mission: three stars and three targets.
		Children(GameStarUI, typeof(ShowTaskControl), "starSprites", "star1", "star2", "star3");
		Children(GameStarUI, typeof(ShowTaskControl), "targetValues", "target1", "target2", "target3");
		// The results screen's row of buttons, as NewOfferButton indexes them.
		Children("Prefabs/UI/Screens/GameOverUI", typeof(NewOfferButton), "functionButtons", "nextButton", "homeButton", "shareButton", "heroButton", "videoButton", "offerButton", "button6", "button7", "replayButton");
		// Its star controller shows the run's three stars.
		Resources.Load<GameObject>("Prefabs/UI/Screens/GameOverUI").transform.Find("StarController").gameObject.AddComponent<OverStarUI>();
		Children("Prefabs/UI/Screens/GameOverUI", typeof(OverStarUI), "stars", "star1", "star2", "star3");
		// The friends list recycles rows made from its friend row prefab.
		Resources.Load<GameObject>("Prefabs/UI/Popups/FriendPopupUI").GetComponentInChildren<ListScrollView>(true).ItemObj = Resources.Load<GameObject>("Prefabs/UI/Cells/FriendItem");
		// The login popup's button is drawn with an image.
		Resources.Load<GameObject>("Prefabs/UI/Popups/FacebookLoginPopup").transform.Find("LoginButton").gameObject.AddComponent<UnityEngine.UI.Image>();
		// The reward popup's camera prefab carries a camera.
		Resources.Load<GameObject>("Prefabs/UI/Popups/NodeRewardPopup").transform.Find("cameraPrefab").gameObject.AddComponent<Camera>();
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
}
