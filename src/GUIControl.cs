using System;
using UnityEngine;

/// <summary>
/// Base of the older GUI controls: Show and Hide switch the control on and off and then call
/// onFinished with it.
/// </summary>
public class GUIControl : MonoBehaviour
{
	private bool isShown;

	public bool IsShown
	{
		get { return isShown; }
	}

	public void Show()
	{
		Show(null);
	}

	public virtual void Show(Action<GUIControl> onFinished, bool immediately = false, float delay = 0f, bool callInvokes = true)
	{
		isShown = true;
		gameObject.SetActive(true);
		if (callInvokes)
		{
			OnShown();
		}
		if (onFinished != null)
		{
			onFinished(this);
		}
	}

	public void Hide()
	{
		Hide(null);
	}

	public virtual void Hide(Action<GUIControl> onFinished, bool immediately = false, float delay = 0f, bool callInvokes = true)
	{
		isShown = false;
		gameObject.SetActive(false);
		if (callInvokes)
		{
			OnHidden();
		}
		if (onFinished != null)
		{
			onFinished(this);
		}
	}

	public void HideImmediately()
	{
		Hide(null, true);
	}

	/// <summary>
	/// Tells the screen controls that this control was shown (screens and popups do).
	/// </summary>
	protected virtual void OnShown()
	{
	}

	protected virtual void OnHidden()
	{
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}
}
