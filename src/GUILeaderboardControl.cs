/*
 * Feeds a grid scroll view with leaderboard rows followed by invitable Facebook friend rows. Rows
 * form one index space: users from GetUsersToShow take 0 to n-1 and friends follow, so the count,
 * the lookup and the locked index must agree on that order. Cells come from a static pool and are
 * parked under the pool root when returned. Show registers this control as the data provider, and
 * Hide deactivates and clears the view before the base hide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUILeaderboardControl : GUIControl, IScrollViewData
{

	[SerializeField]
	protected GUIScrollViewWithGrid scrollView;
	[SerializeField]
	protected GUILeaderboardEntry template;
	[SerializeField]
	protected LeaderboardType leaderboardType;

	/// <summary>
	/// Static and inherited, so it is shared by every instance, including subclasses.
	/// </summary>
	protected static Stack<GUILeaderboardEntry> cellsPool = new Stack<GUILeaderboardEntry>();

	/// <summary>
	/// Returns the player's row, for example 2 for [A, B, Player]; with no player it returns the
	/// last index, and -1 when the list is null or empty.
	/// </summary>
	public virtual int GetLockedCellIndex()
	{
		var usersToShow = GetUsersToShow(leaderboardType);
		int lockedCellIndex = -1;

		if (usersToShow != null)
		{
			foreach (var user in usersToShow)
			{
				lockedCellIndex++;
				if (user.UserType == UserType.Player)
				{
					break;
				}
			}
		}

		return lockedCellIndex;
	}

	public virtual Transform CellForIndex(int cellIndex)
	{
		int overallIndex = -1;

		var usersToShow = GetUsersToShow(leaderboardType);

		if (usersToShow != null)
		{
			foreach (var user in usersToShow)
			{
				overallIndex++;
				if (overallIndex == cellIndex) 
				{
					var cell = GetCell();
					// Rank shown is the zero-based index plus one.
					cell.Initialize(user, overallIndex + 1, leaderboardType);
					return cell.transform;
				}
			}
		}

		// Friend indexes continue after the users: with 5 users, cellIndex 5 is the first friend.
		foreach (var user in FacebookManager.InvitableFriends)
		{
			overallIndex++;
			if (overallIndex == cellIndex) 
			{
				var cell = GetCell();
				cell.Initialize(user);
				return cell.transform;
			}
		}
		return null;
	}

	public void ReturnCellToPool(Transform cell)
	{
		if (cell != null)
		{
			cell.parent = PoolManager.Instance.PoolObjectsRoot;
			cell.localPosition = Vector3.zero;

			var leaderboardEntry = cell.GetComponent<GUILeaderboardEntry>();
			if (leaderboardEntry != null)
			{
				cellsPool.Push(leaderboardEntry);
				// The avatar is reset so that a reused cell doesn't show the previous picture;
				// cells without the component are only hidden.
				leaderboardEntry.avatar.SetDefaultAvatar();
			}

			cell.gameObject.SetActive(false);
		}
	}

	public virtual int GetCellsCount()
	{
		int cellCount = 0;
		
		var usersToShow = GetUsersToShow(leaderboardType);
		if (usersToShow != null)
		{
			cellCount = usersToShow.Count;
		}
		
		// For example, 5 users plus 3 invitable friends gives 8.
		cellCount += FacebookManager.InvitableFriends.Count;

		return cellCount;
	}

	public override void Show(Action<GUIControl> onFinished, bool immediately = false, float delay = 0, bool callInvokes = true)
	{
		scrollView.ScrollViewDataProvider = this;
		scrollView.gameObject.SetActive(true);
		scrollView.UpdateCellsVisibility();

		base.Show(onFinished, immediately, delay, callInvokes);
	}

	public override void Hide(Action<GUIControl> onFinished, bool immediately = false, float delay = 0, bool callInvokes = true)
	{
		// Invoked at once, so the view is hidden, scrolled back to the origin and cleared before
		// the base hide runs.
		Action action = () => 
		{
			scrollView.gameObject.SetActive(false);
			scrollView.contentContainer.localPosition = Vector3.zero;
			scrollView.Clear();
		};
		action();
		base.Hide(onFinished, immediately, delay, callInvokes);
	}

	protected virtual GUILeaderboardEntry GetCell()
	{
		GUILeaderboardEntry cell = cellsPool.Count > 0 ? cellsPool.Pop() : Instantiate(template);

		cell.gameObject.SetActive(true);
		cell.avatar.SetDefaultAvatar();

		// The fallback width uses Screen.width.
		float cellWidth = scrollView.CellsRect == null ? Screen.width - GUILayouter.DEFAULT_OFFSET * 2 : scrollView.CellsRect.Value.size.x;
		cell.SetEntrySize(new Rect(0, 0, cellWidth, scrollView.CellHeight));

		return cell;
	}

	protected virtual List<User> GetUsersToShow(LeaderboardType targetLeaderboardType)
	{
		List<User> usersToShow = null;
		
		// Only Friends yields a list; any other type leaves null, so only invitable friends are
		// shown.
		switch (targetLeaderboardType)
		{
			case LeaderboardType.Friends:
			usersToShow = SingletonMonoBehaviour<LeaderboardManager>.Instance.FriendsScores;
			break;
		}

		return usersToShow;
	}
}
