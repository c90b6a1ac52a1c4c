/*
 * Wraps the invite list in a popup and logs an invite offer event when friends were invited while
 * it was open. Show records the invited-friend count, and Hide wraps the caller's callback so that
 * the comparison runs once the base hide finishes.
 */
using System;
using UnityEngine;

public class GUIInvitePopup : GUIPopup
{

	[SerializeField]
	private GUIInviteControl inviteControl;

	private int zoneUnlockGateID;
	public int ZoneUnlockGateID
	{
		get { return zoneUnlockGateID; }
		set
		{
			// The gate is forwarded to the list only when it changes.
			if (zoneUnlockGateID != value)
			{
				zoneUnlockGateID = value;
				inviteControl.ZoneUnlockGateID = zoneUnlockGateID;
			}
		}	
	}
	
	private int invitedFriendsCount;
	public override void Show(Action<GUIControl> onFinished, bool immediately = false, float delay = 0, bool callInvokes = true)
	{
		invitedFriendsCount = FacebookManager.InvitedFriends.Count;

		base.Show(onFinished, immediately, delay, callInvokes);
	}

	public override void Hide(Action<GUIControl> onFinished, bool immediately = false, float delay = 0, bool callInvokes = true)
	{
		Action<GUIControl> logEvent = (GUIControl control) =>
		{
			// For example, 2 friends at Show and 3 at Hide log one event, whatever the number
			// added; the caller's callback runs either way.
			if (FacebookManager.InvitedFriends.Count > invitedFriendsCount)
			{
				OfferManager.Instance.LogEvent(OfferEventType.Invite, true);
			}
			if (onFinished != null)
			{
				onFinished(control);
			}
		};

		base.Hide(logEvent, immediately, delay, callInvokes);		
	}
}
