/*
 * Sizes and positions the direct child cells along one axis inside OccupiedPixels, or a
 * screen-sized rect centred on the origin when its width is zero. Each cell's SizeValue, plus the
 * gaps, is taken first, and cells with a SizeValue of zero or less split the rest equally. Each
 * cell is then moved to its centre and handed its rect, which passes the rect on to the cell's
 * handlers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays its child cells out in a row (or a column) inside OccupiedPixels (the screen when empty):
/// fixed cells get their SizeValue, the others share what is left; cells are DEFAULT_OFFSET apart.
/// </summary>
public class GUILayouter : MonoBehaviour
{
	public const float DEFAULT_OFFSET = 10f;

	[SerializeField]
	private bool isVertical;

	private readonly List<GUILayoutCell> cells = new List<GUILayoutCell>();

	public Rect OccupiedPixels { get; set; }

	private void CollectCells()
	{
		cells.Clear();
		foreach (var cell in GetComponentsInChildren<GUILayoutCell>(true))
		{
			// Only direct children count, so cells of a nested layouter are left to that layouter.
			if (cell.transform.parent == transform)
			{
				cells.Add(cell);
			}
		}
	}

	public void Initialize()
	{
		CollectCells();
		UpdateLayout();
	}

	public void UpdateLayout()
	{
		// If Initialize was never called, the cells are gathered here; with none, nothing is laid
		// out.
		if (cells.Count == 0)
		{
			CollectCells();
			if (cells.Count == 0)
			{
				return;
			}
		}

		Rect area = OccupiedPixels.width > 0f ? OccupiedPixels : new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);
		float total = isVertical ? area.height : area.width;
		// For example, width 800 with sizes 200, 0 and 0 gives fixedSize 20 + 200 = 220, so each
		// flexible cell gets (800 - 220) / 2 = 290.
		float fixedSize = DEFAULT_OFFSET * (cells.Count - 1);
		int flexibleCount = 0;
		foreach (var cell in cells)
		{
			fixedSize += cell.SizeValue;
			if (cell.SizeValue <= 0f)
			{
				flexibleCount++;
			}
		}
		// When the fixed sizes exceed the area, the clamp gives flexible cells zero size.
		float flexibleSize = flexibleCount > 0 ? Mathf.Max(0f, total - fixedSize) / flexibleCount : 0f;

		float position = isVertical ? area.y : area.x;
		foreach (var cell in cells)
		{
			float size = cell.SizeValue > 0f ? cell.SizeValue : flexibleSize;
			Rect rect = isVertical ? new Rect(area.x, position, area.width, size) : new Rect(position, area.y, size, area.height);
			Vector3 local = cell.transform.localPosition;
			if (isVertical)
			{
				// Negated so that later cells go downward as position grows.
				local.y = -(position + size / 2f);
			}
			else
			{
				local.x = position + size / 2f;
			}
			cell.transform.localPosition = local;
			cell.SetRect(rect);
			position += size + DEFAULT_OFFSET;
		}
	}
}
