/*
 * Supplies challenge rows to a grid scroll view, registering itself as the view's data provider in
 * Awake. The view asks for the cell count and for cells by index. Each cell comes from a static
 * pool or is cloned from the template, is filled from ChallengeManager's challenge list, and goes
 * back into the pool when the view returns it. Show sizes the scroll content to at most six
 * visible rows before running the base show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIInboxChallengesControl : GUIControl, IScrollViewData
{

	/// <summary>
	/// Cap on visible rows; longer lists scroll.
	/// </summary>
	private const int MAX_ENTRIES_TO_SHOW = 6;

	[SerializeField]
	private GUIScrollViewWithGrid scrollView;
	[SerializeField]
	private MapChallengeRecordInfo template;
	[SerializeField]
	private GUIScrollViewConterSetter scrollContentSetter;
	[SerializeField]
	private GameObject entryTemplate;

	/// <summary>
	/// Static, so pooled cells outlive any one control; it holds inactive cells parked under the
	/// pool root.
	/// </summary>
	private static Stack<MapChallengeRecordInfo> cellsPool = new Stack<MapChallengeRecordInfo>();

	private void Awake()
	{
		scrollView.ScrollViewDataProvider = this;
	}
	
	public int GetLockedCellIndex()
	{
		// -1 means no row is pinned.
		return -1;
	}

	public Transform CellForIndex(int cellIndex)
	{
		// Walks the list counting positions up to cellIndex; an index below 0 or at or past Count
		// returns null.
		var overallIndex = -1;

		for (int i = 0; i < ChallengeManager.Instance.challenges.Count; i++)
		{
			overallIndex++;
			if (overallIndex == cellIndex)
			{
				var cell = GetCell();
				cell.CreateChallenge(ChallengeManager.Instance.challenges[i]);
				// The layouter receives the size set by GetCell, after CreateChallenge has filled
				// the row.
				cell.Layouter.OccupiedPixels = cell.EntrySize;
				return cell.transform;
			}
		}
		return null;
	}

	public void ReturnCellToPool(Transform cell)
	{
		if (cell != null)
		{
			// Cells are reparented, zeroed and hidden before pooling; only cells that carry
			// MapChallengeRecordInfo enter the stack, and entryTemplate is only deactivated.
			cell.parent = PoolManager.Instance.PoolObjectsRoot;
			cell.localPosition = Vector3.zero;
			cell.gameObject.SetActive (false);
			
			var challengeEntry = cell.GetComponent<MapChallengeRecordInfo>();
			if (challengeEntry != null)
			{
				cellsPool.Push (challengeEntry);
			}
			else if (entryTemplate.transform == cell)
			{
				entryTemplate.SetActive(false);
			}
		}
	}

	public int GetCellsCount()
	{
		return ChallengeManager.Instance.challenges.Count;
	}

	public override void Show(Action<GUIControl> onFinished, bool immediately = false, float delay = 0, bool callInvokes = true)
	{
		scrollView.gameObject.SetActive(true);
		scrollView.ResetData();
		scrollView.IsDisableLeaderboardUpdate = true;
		// With 4 challenges, 4 entries show and the background button is off; with 10, 6 show and
		// it is on, because 10 exceeds 6.
		scrollContentSetter.ShowEntries = ChallengeManager.Instance.challenges.Count < MAX_ENTRIES_TO_SHOW ?
		                                  ChallengeManager.Instance.challenges.Count : MAX_ENTRIES_TO_SHOW;
		scrollContentSetter.TotalEntries = ChallengeManager.Instance.challenges.Count;
		scrollView.BackgroundBtnEnabled = ChallengeManager.Instance.challenges.Count > MAX_ENTRIES_TO_SHOW;

		scrollContentSetter.ResizeScrollView();

		base.Show(onFinished, immediately, delay, callInvokes);
	}

	public override void Hide(Action<GUIControl> onFinished, bool immediately = false, float delay = 0, bool callInvokes = true)
	{
		base.Hide(onFinished, immediately, delay, callInvokes);
	}

    private MapChallengeRecordInfo GetCell()
    {
		MapChallengeRecordInfo cell = cellsPool.Count > 0 ? cellsPool.Pop() : Instantiate(template);

        cell.gameObject.SetActive(true);

        // Without a cells rect, the width is the screen width minus DEFAULT_OFFSET on each side.
        float cellWidth = scrollView.CellsRect == null ? ScreenDimentions.Width - GUILayouter.DEFAULT_OFFSET * 2 : scrollView.CellsRect.Value.size.x;
		cell.SetEntrySize(new Rect(0, 0, cellWidth, scrollView.CellHeight));

        return cell;
    }
}
