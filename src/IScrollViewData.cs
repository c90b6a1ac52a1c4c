using UnityEngine;

/// <summary>
/// Gives a GUIScrollViewWithGrid its rows.
/// </summary>
public interface IScrollViewData
{
	int GetCellsCount();

	Transform CellForIndex(int cellIndex);

	void ReturnCellToPool(Transform cell);

	/// <summary>
	/// The row the view keeps in sight (the player's), or -1.
	/// </summary>
	int GetLockedCellIndex();
}
