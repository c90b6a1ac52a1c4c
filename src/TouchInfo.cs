using UnityEngine;

/// <summary>
/// One finger on the screen, from the frame it touched down to the frame it lifted.
/// </summary>
public class TouchInfo
{
	public int fingerId;
	public Vector2 startPosition;
	public Vector2 position;
	public Vector2 delta;
}
