// Stand-in for NGUI's TweenPosition: moves the object's local position from "from" to "to".
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}

	/// <summary>
	/// Tweens the object from where it is to the position over the duration.
	/// </summary>
	public static TweenPosition SetPosition(GameObject go, Vector3 pos, float duration)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}
}
