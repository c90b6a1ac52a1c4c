/*
 * A screen with an ID set in the inspector that tells every enabled GUIScreenControl when it shows
 * or hides.
 */
using UnityEngine;

public class GUIScreen : GUIControl
{
	[SerializeField]
	private UIScreenIDEnum screenID;

	public UIScreenIDEnum ScreenID
	{
		get { return screenID; }
	}

	protected override void OnShown()
	{
		// Loops over a copy so that a handler may enable or disable controls without breaking the
		// loop.
		foreach (var control in GUIScreenControl.Active.ToArray())
		{
			control.OnScreenShow(this);
		}
	}

	protected override void OnHidden()
	{
		foreach (var control in GUIScreenControl.Active.ToArray())
		{
			control.OnScreenHide(this);
		}
	}
}
