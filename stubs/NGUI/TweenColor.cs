// Stand-in for NGUI's TweenColor: fades the colour of the object's UI graphic from "from" to "to" (kept on the tween
// when the object has no graphic).
using UnityEngine;
using UnityEngine.UI;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	private Color value;

	public Color Value
	{
		get
		{
			Graphic graphic = GetComponent<Graphic>();
			return (graphic != null) ? graphic.color : value;
		}
		set
		{
			this.value = value;
			Graphic graphic = GetComponent<Graphic>();
			if (graphic != null)
			{
				graphic.color = value;
			}
		}
	}

	protected override void Sample(float factor)
	{
		Value = Color.Lerp(from, to, factor);
	}

	public static TweenColor SetColor(GameObject go, Color color, float duration)
	{
		TweenColor tween = Begin<TweenColor>(go, duration);
		tween.from = tween.Value;
		tween.to = color;
		return tween;
	}
}
