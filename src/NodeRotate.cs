using UnityEngine;

/// <summary>
/// Turns a map node along the road: across it for a vertical stretch, a quarter turn for a
/// horizontal one.
/// </summary>
public class NodeRotate : MonoBehaviour
{
	private const float VERTICAL_ANGLE = 0f;
	private const float HORIZONTAL_ANGLE = 90f;

	public void Rotate(NodeRotateParams rotation)
	{
		transform.eulerAngles = new Vector3(0f, rotation == NodeRotateParams.Horizontal ? HORIZONTAL_ANGLE : VERTICAL_ANGLE, 0f);
	}
}
