using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A vertical list of rows of CellHeight under contentContainer, taken from the data provider.
/// </summary>
public class GUIScrollViewWithGrid : MonoBehaviour
{
	public Transform contentContainer;

	[SerializeField]
	private float cellHeight = 100f;
	[SerializeField]
	private GameObject backgroundButton;

	private readonly List<Transform> cells = new List<Transform>();

	public IScrollViewData ScrollViewDataProvider { get; set; }

	public float CellHeight
	{
		get { return cellHeight; }
	}

	/// <summary>
	/// The rect the rows fill, when a content setter has sized it.
	/// </summary>
	public Rect? CellsRect { get; set; }

	public bool IsDisableLeaderboardUpdate { get; set; }

	/// <summary>
	/// The background that takes drags; it is on while there are more rows than fit.
	/// </summary>
	public bool BackgroundBtnEnabled
	{
		get { return backgroundButton != null && backgroundButton.activeSelf; }
		set
		{
			if (backgroundButton != null)
			{
				backgroundButton.SetActive(value);
			}
		}
	}

	/// <summary>
	/// Puts in the rows that are not shown yet.
	/// </summary>
	public void UpdateCellsVisibility()
	{
		if (ScrollViewDataProvider == null)
		{
			return;
		}

		int count = ScrollViewDataProvider.GetCellsCount();
		for (int i = cells.Count; i < count; i++)
		{
			Transform cell = ScrollViewDataProvider.CellForIndex(i);
			if (cell == null)
			{
				break;
			}
			cell.parent = contentContainer;
			cell.localPosition = new Vector3(0f, -i * cellHeight, 0f);
			cells.Add(cell);
		}
	}

	public void Clear()
	{
		foreach (var cell in cells)
		{
			if (ScrollViewDataProvider != null)
			{
				ScrollViewDataProvider.ReturnCellToPool(cell);
			}
		}
		cells.Clear();
	}

	/// <summary>
	/// Rebuilds the rows from the provider; with resetPosition the list scrolls back to its top.
	/// </summary>
	public void ResetData(bool resetPosition = false)
	{
		Clear();
		if (resetPosition)
		{
			contentContainer.localPosition = Vector3.zero;
		}
		UpdateCellsVisibility();
	}
}
