/*
 * Moves the map camera root along its local z axis and tells the map GUI which zone it has
 * reached. SetNextPosition sets a clamped target and turns off map scrolling; Update eases toward
 * it only while the map screen is current, raising OnPositionChange each step and restoring
 * scrolling once within range. Gate triggers are gathered when map decor initializes, cleared when
 * it is destroyed and rechecked whenever z changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class MapCameraRootController : MonoBehaviour
{
	#region Fields
	
	private readonly int ShakeHash = Animator.StringToHash("Shake");
	private readonly int ShakeIdHash = Animator.StringToHash("ShakeId");
	private readonly float nodeChangeOffset = -11f;
	
	private const int SMALL_SHAKE_ID = 1;
	private const int LARGE_SHAKE_ID = 2;
	
	/// <summary>
	/// Distance on z at which easing stops; the camera is left within this much of the target
	/// rather than snapped to it.
	/// </summary>
	private const float RANGE = 0.1f;

	private const string ZOOM_IN = "ZoomIn";
	private const string ZOOM_OUT = "ZoomOut";
	
	[SerializeField] private Animator baseMapCameraAnimator;
	[SerializeField] private List<Transform> rootLocalPostionChanges;
	[SerializeField] private Camera mainMapCamera;
	[SerializeField] private Camera scrollMapCamera;
	[SerializeField] private Transform keysRoot;
	
	[SerializeField] private float speedCoof = 1f;
	[SerializeField] private float minimumCameraPosition = -275f;

	private Transform cachedTransform;
	private Vector3 nextPosition;
	private bool isUpdatingPosition;

	private List<GateTriggerInfo> gateTriggers = new List<GateTriggerInfo>();
	private GateTriggerInfo lastActiveTriggerInfo;

	#endregion
	
	#region Events

	public event Action OnPositionChange;
	
	#endregion
	
	#region Properties
	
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
	
	public Camera MainMapCamera
	{
		get { return mainMapCamera; }
	}
	
	public Camera ScrollMapCamera
	{
		get { return scrollMapCamera; }
	}
	
	private Vector3 CachedTransformLocalPosition 
	{  
		get { return CachedTransform.localPosition; }  
		set { CachedTransform.localPosition = value; } 
	}
	
	private List<GateTriggerInfo> GateTriggers
	{
		get
		{
			return gateTriggers;
		}
		
		set
		{
			gateTriggers = value;
		}
	}
	
	#endregion
	
	#region MonoBehaviour
	
	private void OnEnable()
	{
		GUIMapLevelsControllerNew.OnMapDecorInitialize += HandleOnMapDecorInitialize;
		GUIMapLevelsControllerNew.OnMapDecorDestroy += HandleOnMapDecorDestroy;
	}

	private void OnDisable()
	{
		GUIMapLevelsControllerNew.OnMapDecorInitialize -= HandleOnMapDecorInitialize;
		GUIMapLevelsControllerNew.OnMapDecorDestroy -= HandleOnMapDecorDestroy;
	}

	private void Start()
	{
		ResetCameraPosition();
	}
	
	/// <summary>
	/// Starts at zero, so the first Update at any other z runs the gate check.
	/// </summary>
	private Vector3 CachedTransformLocalPositionPrev = Vector3.zero;

	private void Update()
	{
		if (isUpdatingPosition && UIManager.Instance.CurrentScreen != null && UIManager.Instance.CurrentScreen.ID == UIScreens.MapUI)
		{
			if(Mathf.Abs(CachedTransformLocalPosition.z - nextPosition.z) > RANGE)
			{
				// With t = deltaTime * speedCoof each frame covers a fixed share of the remaining
				// distance, about 1/60 at 60 fps with speedCoof 1, so the target is only
				// approached, hence the RANGE cutoff.
				CachedTransformLocalPosition = Vector3.Lerp(CachedTransformLocalPosition, nextPosition,
				                                            Time.deltaTime * speedCoof);
				
				if (OnPositionChange != null)
				{
					OnPositionChange();
				}
			}
			else
			{
				isUpdatingPosition = false;
				SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.IsScrollEnabled = true;
			}
		}
		
		UpdateGateTriggers();
	}
	
	#endregion
	
	#region Public methods

	/// <summary>
	/// Target z is the sum of the root change transforms' local z plus z plus the offset, clamped
	/// to the minimum. Example: roots summing 100 and z = -300 give -211, above -275, so it is used
	/// and true returned; z = -400 gives -311, so -275 is used and false returned.
	/// </summary>
	public bool SetNextPosition(float z, bool immediately)
	{
		float positionToConvert = 0f;
		
		foreach (Transform foreachRootPosition in rootLocalPostionChanges)
		{
			positionToConvert += foreachRootPosition.localPosition.z;
		}

		positionToConvert += z + nodeChangeOffset;

		bool inRange = positionToConvert > minimumCameraPosition;

		nextPosition = new Vector3(CachedTransformLocalPosition.x,
			CachedTransformLocalPosition.y, 
			inRange ? positionToConvert : minimumCameraPosition);
		
		// An immediate move still sets isUpdatingPosition, so the next Update on the map screen
		// finds it within range and re-enables scrolling.
		if (immediately)
		{
			CachedTransformLocalPosition = nextPosition;
		}

		isUpdatingPosition = true;
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.IsScrollEnabled = false;
		
		return inRange;
	}
	
	public void ZoomCameraInOut(bool zoomIn)
	{
		baseMapCameraAnimator.SetTrigger(zoomIn ? ZOOM_IN : ZOOM_OUT);
	}
	
	public void ResetCameraPosition()
	{
		nextPosition = CachedTransformLocalPosition;
	}
	
	public void SmallShake()
	{
		Shake(SMALL_SHAKE_ID);
	}
	
	public void LargeShake()
	{
		Shake(LARGE_SHAKE_ID);
	}
	
	#endregion
	
	#region Event handlers
	private void HandleOnMapDecorInitialize()
	{
		GateTriggers = new List<GateTriggerInfo> ( keysRoot.gameObject.GetComponentsInChildren<GateTriggerInfo>());
		// Sorted ascending by world z and then reversed, so the list runs from the largest z down;
		// UpdateGateTriggers relies on this to find the furthest passed trigger first.
		GateTriggers.Sort( ( GateTriggerInfo a, GateTriggerInfo b) => 
		                      a.CachedTransform.TransformPoint(Vector3.zero).z.CompareTo(
			b.CachedTransform.TransformPoint(Vector3.zero).z));
		GateTriggers.Reverse();
	}
	
	private void HandleOnMapDecorDestroy()
	{
		GateTriggers.Clear();
	}
	
	private void UpdateGateTriggers()
	{
		if (CachedTransformLocalPositionPrev.z != CachedTransformLocalPosition.z)
		{
			CachedTransformLocalPositionPrev = CachedTransformLocalPosition;
			Vector3 worldPosition = CachedTransform.TransformPoint(Vector3.zero);
			
			foreach (GateTriggerInfo foreachTriggerInfo in GateTriggers)
			{
				if (worldPosition.z >= foreachTriggerInfo.CachedTransform.TransformPoint(Vector3.zero).z)
				{
					// Notifies the map only when the active trigger changes, not on every frame
					// spent past it.
					if (lastActiveTriggerInfo != foreachTriggerInfo)
					{
						lastActiveTriggerInfo = foreachTriggerInfo;
						SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.UpdateGUIKeysOnMap(foreachTriggerInfo.CurrentZone);
					}
					break;
				}
			}
		}
	}
	#endregion
	
	#region Private methods
	
	private void Shake(int shakeId)
	{
		baseMapCameraAnimator.SetInteger(ShakeIdHash, shakeId);
		baseMapCameraAnimator.SetTrigger(ShakeHash);
	}
	#endregion
}
