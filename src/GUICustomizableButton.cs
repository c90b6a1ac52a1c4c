using UnityEngine;

/// <summary>
/// A button of the older GUI whose background colour can be changed.
/// </summary>
public class GUICustomizableButton : MonoBehaviour
{
	[SerializeField]
	private tk2dUIItem button;
	[SerializeField]
	private tk2dBaseSprite background;

	public tk2dUIItem Button
	{
		get { return button; }
	}

	public Color BackgroundColor
	{
		get { return background.color; }
		set { background.color = value; }
	}
}
