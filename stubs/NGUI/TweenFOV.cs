// Stand-in for NGUI's TweenFOV: moves the field of view of the object's camera from "from" to "to" and raises
// OnFovUpdate after each step.
using System;
using UnityEngine;

public class TweenFOV : UITweener
{
	public float from = 45f;
	public float to = 45f;

	public event Action OnFovUpdate;

	protected override void Sample(float factor)
	{
		Camera cam = GetComponent<Camera>();
		if (cam != null)
		{
			cam.fieldOfView = Mathf.Lerp(from, to, factor);
		}
		if (OnFovUpdate != null)
		{
			OnFovUpdate();
		}
	}
}
