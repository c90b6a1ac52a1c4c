using UnityEngine;

/// <summary>
/// Keeps a screen-space element over a point of the 3D map: the connected transform is projected
/// through the map camera whenever the map content moves.
/// </summary>
public class MapPosConverter : MonoBehaviour
{
	protected float screenWidth;
	protected Vector3 offset;

	private Transform cachedTransform;

	public Camera MainCamera { get; set; }
	public Transform CameraTransform { get; set; }
	public Transform ConnectedToTransform { get; set; }

	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}

	protected virtual void OnEnable()
	{
		screenWidth = Screen.width / 2f;
		GUIMapLevelsControllerNew.OnMapStuffPositionChange += SetPosition;
	}

	protected virtual void OnDisable()
	{
		GUIMapLevelsControllerNew.OnMapStuffPositionChange -= SetPosition;
	}

	public void SetPosition()
	{
		NextPosition();
	}

	protected virtual void NextPosition()
	{
		if (MainCamera == null || ConnectedToTransform == null)
		{
			return;
		}

		Vector3 screenPoint = MainCamera.WorldToScreenPoint(ConnectedToTransform.position);
		CachedTransform.localPosition = new Vector3(screenPoint.x - screenWidth, screenPoint.y - Screen.height / 2f, 0f) + offset;
	}

	public void SetAlpha(float alpha, bool immediately)
	{
		foreach (var graphic in GetComponentsInChildren<UnityEngine.UI.Graphic>(true))
		{
			Color color = graphic.color;
			color.a = alpha;
			graphic.color = color;
		}
	}

	/// <summary>
	/// The element sits left of its point for the left side and right of it otherwise.
	/// </summary>
	protected Vector3 OffsetForSide(InfoPosition side, Vector2 distance)
	{
		return new Vector3(side == InfoPosition.Left ? -distance.x : distance.x, distance.y, 0f);
	}
}
