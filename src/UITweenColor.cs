using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tweens the colour of the Graphic (Image, Text) on the same object.
/// </summary>
public class UITweenColor : UITween
{
	public Color from = Color.white;
	public Color to = Color.white;

	private Graphic graphic;

	protected override void Sample(float factor)
	{
		if (graphic == null)
		{
			graphic = GetComponent<Graphic>();
		}
		if (graphic != null)
		{
			graphic.color = Color.Lerp(from, to, factor);
		}
	}
}
