using UnityEngine;

/// <summary>
/// Sizes a scroll view's panel to show ShowEntries rows of TotalEntries.
/// </summary>
public class GUIScrollViewConterSetter : MonoBehaviour
{
	[SerializeField]
	private GUIScrollViewWithGrid scrollView;
	[SerializeField]
	private float panelUnusedSpace;

	public int ShowEntries { get; set; }

	public int TotalEntries { get; set; }

	/// <summary>
	/// The part of the panel that rows do not use (borders, header).
	/// </summary>
	public float PanelUnusedSpace
	{
		get { return panelUnusedSpace; }
	}

	public void ResizeScrollView()
	{
		float width = scrollView.CellsRect.HasValue ? scrollView.CellsRect.Value.width : ScreenDimentions.Width - GUILayouter.DEFAULT_OFFSET * 2;
		scrollView.CellsRect = new Rect(0f, 0f, width, ShowEntries * scrollView.CellHeight);
	}
}
