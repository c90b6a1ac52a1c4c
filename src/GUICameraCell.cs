using UnityEngine;

/// <summary>
/// A layout cell that shows what a camera renders: the camera's viewport follows the cell's rect.
/// </summary>
public class GUICameraCell : GUILayoutCell
{
	private Camera renderCamera;

	public Camera RenderCamera
	{
		get { return renderCamera; }
		set
		{
			renderCamera = value;
			ApplyViewport();
		}
	}

	public override void SetRect(Rect rect)
	{
		base.SetRect(rect);
		ApplyViewport();
	}

	private void ApplyViewport()
	{
		if (renderCamera != null && RecievedRect.width > 0f)
		{
			renderCamera.rect = new Rect(RecievedRect.x / Screen.width, RecievedRect.y / Screen.height,
				RecievedRect.width / Screen.width, RecievedRect.height / Screen.height);
		}
	}
}
