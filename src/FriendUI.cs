using System;
using UnityEngine;

/// <summary>
/// The friends popup: the friends' leaderboard with the players to invite and the recommended ones.
/// </summary>
public class FriendUI : BaseUI
{
	public static event Action ShowFriend;
	public static event Action OkFriend;

	[SerializeField]
	private GameObject okButton;
	[SerializeField]
	private ListScrollView friendList;

	void Start()
	{
		UIEventListener.Get(okButton).onClick = OnOkClicked;
	}

	public override void Open(bool isClosePreScreen = false)
	{
		base.Open(isClosePreScreen);
		friendList.IniteStartView();
		if (ShowFriend != null)
		{
			ShowFriend();
		}
	}

	private void OnOkClicked(GameObject obj)
	{
		CloseAndNoOpenPreWind();
		if (OkFriend != null)
		{
			OkFriend();
		}
	}

	public override void UpdateUI()
	{
	}
}
