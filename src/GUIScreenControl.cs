using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Logic of an older GUI screen; while enabled it hears when screens and popups show and hide.
/// </summary>
public class GUIScreenControl : MonoBehaviour
{
	public static readonly List<GUIScreenControl> Active = new List<GUIScreenControl>();

	protected virtual void OnEnable()
	{
		Active.Add(this);
	}

	protected virtual void OnDisable()
	{
		Active.Remove(this);
	}

	public virtual void OnScreenShow(GUIScreen screen)
	{
	}

	public virtual void OnScreenHide(GUIScreen screen)
	{
	}

	public virtual void OnPopupShow(GUIPopup popup)
	{
	}

	public virtual void OnPopupHide(GUIPopup popup)
	{
	}
}
