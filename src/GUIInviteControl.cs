/*
 * Reuses the leaderboard scroll control to list only invitable Facebook friends. Count, cell
 * lookup and the user list are overridden so that no leaderboard users appear and every row is an
 * invite row tagged with ZoneUnlockGateID. Show calls the base first, which registers this control
 * as the scroll view's data provider, then sizes the content to at most six visible rows and
 * reloads the data.
 */
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public class GUIInviteControl : GUILeaderboardControl
{

    private const string INVITE_OFFER = "gui.navigationbar.title.inviteOffer";
    private const int MAX_ENTRIES_TO_SHOW = 6;

	/// <summary>
	/// Passed to every invite cell so that a successful invite records the gate.
	/// </summary>
	public int ZoneUnlockGateID {get; set;}

	[SerializeField]
    private GUIScrollViewConterSetter contentSetter;

    [SerializeField]
    private tk2dTextMesh panelTitleText;

	public override void Show(Action<GUIControl> onFinished, bool immediately = false, float delay = 0, bool callInvokes = true)
    {
		base.Show(onFinished, immediately, delay, callInvokes);
		int totalcount = FacebookManager.InvitableFriends.Count;
		// With 9 friends, 6 rows show and the background button is on; with 3, all 3 show and it
		// is off.
		contentSetter.ShowEntries = totalcount < MAX_ENTRIES_TO_SHOW ? totalcount : MAX_ENTRIES_TO_SHOW;
		contentSetter.TotalEntries = totalcount;
		scrollView.BackgroundBtnEnabled = totalcount > MAX_ENTRIES_TO_SHOW;
		contentSetter.ResizeScrollView();
		scrollView.gameObject.SetActive(true);
		scrollView.ResetData(true);

        // On the game-over screen the title text becomes the INVITE_OFFER string as is; elsewhere
        // the current text is kept.
        panelTitleText.text = UIManager.Instance.CurrentScreen != null && UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI ? INVITE_OFFER : panelTitleText.text;
    }

	public override void Hide(Action<GUIControl> onFinished, bool immediately = false, float delay = 0, bool callInvokes = true)
	{
		base.Hide (onFinished, immediately, delay, callInvokes);
	}

	public override int GetLockedCellIndex()
	{
		return -1;
	}

	public override int GetCellsCount()
	{
		int cellsCount = FacebookManager.InvitableFriends.Count;
		return cellsCount;
	}

	public override Transform CellForIndex(int cellIndex)
	{
		// Counts positions through the friend collection up to cellIndex and returns null when the
		// index is out of range.
		int overallIndex = -1;
		
		foreach (var user in FacebookManager.InvitableFriends)
		{
			overallIndex++;
			if (overallIndex == cellIndex) 
			{
				var cell = GetCell();
				cell.Initialize(user, ZoneUnlockGateID);
				return cell.transform;
			}
		}
		return null;
	}
	
	protected override GUILeaderboardEntry GetCell()
	{
		// Unlike the base version, this skips the avatar reset and falls back to
		// ScreenDimentions.Width.
		GUILeaderboardEntry cell = cellsPool.Count > 0 ? cellsPool.Pop() : Instantiate(template);

		cell.gameObject.SetActive(true);

		float cellWidth = scrollView.CellsRect == null ? ScreenDimentions.Width - GUILayouter.DEFAULT_OFFSET * 2 : scrollView.CellsRect.Value.size.x;
		cell.SetEntrySize(new Rect(0, 0, cellWidth, scrollView.CellHeight));
		
		return cell;
	}
	
	protected override List<User> GetUsersToShow(LeaderboardType targetLeaderboardType)
	{
		// Returning null makes the inherited user-based lookups skip leaderboard rows entirely.
		return null;
	}
}
