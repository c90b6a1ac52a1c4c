using UnityEngine;

/// <summary>
/// The play button beside the node the player stands on.
/// </summary>
public class NodePlayButton : MapPosConverter
{
	[SerializeField]
	private Vector2 distance = new Vector2(120f, 40f);

	public void GetOffset(InfoPosition side)
	{
		offset = OffsetForSide(side, distance);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	protected override void NextPosition()
	{
		gameObject.SetActive(true);
		base.NextPosition();
	}
}
