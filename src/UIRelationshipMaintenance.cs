/*
 * Keeps DialogPopup, NodeRewardPopup, FacebookLoginPopup and FriendInvitGiftPopup from stacking.
 * When one is current and another is requested, the request is refused. The caller's callback is
 * stored under the blocking popup's ID, and CloseUI runs it when that popup closes. Stored
 * callbacks are removed as they are fired or moved to another UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 针对界面的维护 (是否重叠等)
/// </summary>
public class UIRelationshipMaintenance
{
	/// <summary>
	/// Callbacks waiting for a UI to close, keyed by that UI's ID.
	/// </summary>
	private static Dictionary<UIScreens, List<Action<BaseUI>>> uiEvents = new Dictionary<UIScreens, List<Action<BaseUI>>> ();

	/// <summary>
	/// 现有界面判断
	/// </summary>
	/// <param name="targetUI">Target play screen</param>
	/// <param name="openUI">UIScreens.</param>
	/// <param name="_event">Event.</param>
	public static bool CanOpenUI(BaseUI targetUI, UIScreens openUI, Action<BaseUI> _event)
	{
		// Blocks only when both screens belong to the four-popup set; otherwise it returns true
		// and stores nothing.
		bool canOpen = true;
		switch (targetUI.ID) {
		case UIScreens.DialogPopup:
		case UIScreens.NodeRewardPopup:
		case UIScreens.FacebookLoginPopup:
		case UIScreens.FriendInvitGiftPopup:
			switch (openUI) {
			case UIScreens.DialogPopup:
			case UIScreens.NodeRewardPopup:
			case UIScreens.FacebookLoginPopup:
			case UIScreens.FriendInvitGiftPopup:
				canOpen = false;
				List<Action<BaseUI>> list = null;
				if (uiEvents.TryGetValue (targetUI.ID, out list)) {
					list.Add (_event);
					uiEvents [targetUI.ID] = list;
				} else {
					list = new List<Action<BaseUI>> ();
					list.Add (_event);
					uiEvents.Add (targetUI.ID, list);
				}
				targetUI.OnClose += CloseUI;
				break;
			}
			break;
		}
		return canOpen;
	}

	/// <summary>
	/// 当有界面关闭的时候，则会触发这个类
	/// </summary>
	/// <param name="bUI">closed UI</param>
	public static void CloseUI(BaseUI bUI)
	{
		if (bUI != null) {
			bUI.OnClose -= CloseUI;
			// The list is removed before invoking, so a callback that defers again registers into
			// a fresh list.
			List<Action<BaseUI>> list = GetEventByUI (bUI.ID, true);
			if (list != null) {
				foreach (Action<BaseUI> a in list) {
					a.Invoke (bUI);
				}
			}
		}
	}

	/// <summary>
	/// 取出执行方法
	/// </summary>
	/// <returns>The event by u.</returns>
	/// <param name="uID">U I.</param>
	/// <param name="isRemove">是否删除 true 删除 false 暂时取出</param>
	public static List<Action<BaseUI>> GetEventByUI(UIScreens uID, bool isRemove = true)
	{
		if (uiEvents.ContainsKey (uID)) {
			var list = uiEvents [uID];
			if (isRemove) {
				uiEvents.Remove (uID);
			}
			return list;
		}
		return null;
	}

	/// <summary>
	/// 添加方法
	/// </summary>
	/// <param name="uID">U I.</param>
	/// <param name="_event">Event.</param>
	public static void AddUIEvent(UIScreens uID, List<Action<BaseUI>> _event)
	{
		if (uiEvents.ContainsKey (uID)) {
			// When the ID is new, the caller's own list is stored rather than a copy.
			uiEvents [uID].AddRange (_event);
		} else {
			uiEvents.Add (uID, _event);
		}
	}

	// 改变界面关闭事件
	public static void ChangeUIOnCloseEvent(BaseUI currentUI, BaseUI targetUI)
	{
		// Moves pending close callbacks from one UI to another and subscribes CloseUI on the
		// target.
		List<Action<BaseUI>> list = GetEventByUI (currentUI.ID, true);
		if (list != null) {
			AddUIEvent (targetUI.ID, list);
			targetUI.OnClose += CloseUI;
		}
	}
}
