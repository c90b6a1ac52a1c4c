/*
 * Base for finger hint pointers positioned by MapPosConverter; on Start it takes the main map
 * camera and its transform from the map controller.
 */
using UnityEngine;

public class MapFingerHints : MapPosConverter
{
	[SerializeField] protected Transform fingerTransform;
	[SerializeField] protected UITweenPosition fingerTween;
	
	[SerializeField]
	protected int storeOffset = -5;
	
	public UITweenPosition FingerTween
	{
		get 
		{ 
			return fingerTween; 
		}
	}

	Transform nodeInfoCachedTransform;

	void Start()
	{
		MainCamera = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.MapCameraControl.MainMapCamera;
		CameraTransform = MainCamera.transform;
	}
}
