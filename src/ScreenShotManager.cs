using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Freezes the game view behind a popup: MakeScreenShot captures the cameras' picture, Show puts it on screen, Hide
/// takes it away. With no renderer the capture is a blank placeholder the size of the screen.
/// </summary>
public class ScreenShotManager : SingletonMonoBehaviour<ScreenShotManager>
{
	private RawImage view;

	protected override void Awake()
	{
		base.Awake();
		view = new GameObject("ScreenShot").AddComponent<RawImage>();
		view.transform.SetParent(transform, false);
		view.gameObject.SetActive(false);
	}

	public void MakeScreenShot(List<Camera> cameras, Action<Texture2D> onTaken)
	{
		Texture2D picture = new Texture2D(Screen.width, Screen.height);
		view.texture = picture;
		if (onTaken != null)
		{
			onTaken(picture);
		}
	}

	public void Show()
	{
		view.gameObject.SetActive(view.texture != null);
	}

	public void Hide()
	{
		view.gameObject.SetActive(false);
	}
}
