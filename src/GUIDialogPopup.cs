using System;
using UnityEngine;

/// <summary>
/// A popup with a message; PreShowActions runs before each show.
/// </summary>
public class GUIDialogPopup : GUIPopup
{
	[SerializeField]
	private tk2dTextMesh message;

	protected tk2dTextMesh Message
	{
		get { return message; }
	}

	/// <summary>
	/// A popup that ignores the touch blocker lets touches through to what is under it.
	/// </summary>
	protected virtual bool IsPopupIgnoreBlockTouches
	{
		get { return false; }
	}

	public override void Show(Action<GUIControl> onFinished, bool immediately = false, float delay = 0f, bool callInvokes = true)
	{
		PreShowActions();
		base.Show(onFinished, immediately, delay, callInvokes);
	}

	protected virtual void PreShowActions()
	{
	}
}
