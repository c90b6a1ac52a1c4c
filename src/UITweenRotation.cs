/*
 * Blends Euler angles before converting, so 0 to 350 passes 175, the long way.
 */
using UnityEngine;

public class UITweenRotation : UITween
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
	}
}
