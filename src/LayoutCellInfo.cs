using UnityEngine;

/// <summary>
/// What a layouter hands to the handlers in a cell: the cell's rect.
/// </summary>
public struct LayoutCellInfo
{
	public Rect cellRect;
}
