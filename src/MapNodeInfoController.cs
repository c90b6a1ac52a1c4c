using UnityEngine;

/// <summary>
/// Bubble over a map node with the face of a friend standing on it.
/// </summary>
public class MapNodeInfoController : MapPosConverter
{
	[SerializeField]
	private SpriteRenderer friendsFaceRenderer;

	[SerializeField]
	private Vector2 distance = new Vector2(90f, 70f);

	public SpriteRenderer FriendsFaceRenderer
	{
		get { return friendsFaceRenderer; }
	}

	public int NodeNumber { get; set; }
	public Transform CamerasRootTransform { get; set; }

	public void SetOffset(InfoPosition side)
	{
		offset = OffsetForSide(side, distance);
	}
}
