using UnityEngine;

/// <summary>
/// Gives a GUIScrollViewWithGrid its rows.
/// </summary>
public interface IScrollViewData
{
	int GetCellsCount();

	Transform CellForIndex(int cellIndex);

	void ReturnCellToPool(Transform cell);
}
