using UnityEngine;

/// <summary>
/// A cell of a GUILayouter: a fixed size along the layout (SizeValue), or a share of the free space
/// when SizeValue is 0.
/// </summary>
public class GUILayoutCell : MonoBehaviour
{
	[SerializeField]
	private float sizeValue;

	public float SizeValue
	{
		get { return sizeValue; }
		set { sizeValue = value; }
	}

	public Rect RecievedRect { get; private set; }

	public virtual void SetRect(Rect rect)
	{
		RecievedRect = rect;
		foreach (var behaviour in GetComponentsInChildren<MonoBehaviour>(true))
		{
			var handler = behaviour as ILayoutCellHandler;
			if (handler != null)
			{
				handler.RepositionForCell(new LayoutCellInfo { cellRect = rect });
			}
		}
	}
}
