/*
 * Places the object at factor's straight-line blend of from and to, locally.
 */
using UnityEngine;

public class UITweenPosition : UITween
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
