// Stand-in for NGUI's TweenAlpha: fades the alpha of the object's UI graphic from "from" to "to".
using UnityEngine;
using UnityEngine.UI;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float factor)
	{
		Graphic graphic = GetComponent<Graphic>();
		if (graphic != null)
		{
			Color color = graphic.color;
			color.a = Mathf.Lerp(from, to, factor);
			graphic.color = color;
		}
	}
}
