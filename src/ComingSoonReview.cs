/*
 * Drives a map button that, when clicked, logs the click and starts the rate-app action, and
 * places itself at a fixed local position.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComingSoonReview : MapPosConverter
{
	[SerializeField]
	Button writeReview;

	[SerializeField]
	Camera mapCamera;
	
	[SerializeField]
	Transform cameraTransform;

	[SerializeField]
	Transform offsetCell;

	Transform cachedOffsetCellTransform;
	Transform CachedOffsetCellTransform
	{
		get
		{
			if (cachedOffsetCellTransform == null)
			{
				cachedOffsetCellTransform = offsetCell;
			}
			return cachedOffsetCellTransform;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		screenWidth = ScreenDimentions.Width / 2;
		// Paired with the removal in OnDisable so re-enabling never stacks duplicate listeners.
		writeReview.onClick.AddListener(WriteReviewClicked);
	}
	protected override void OnDisable()
	{
		base.OnDisable();
		writeReview.onClick.RemoveListener(WriteReviewClicked);
	}
	void Awake()
	{
		gameObject.SetActive(Application.platform != RuntimePlatform.Android);
		MainCamera = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.MapCameraControl.MainMapCamera;
		CameraTransform = MainCamera.transform;
		// This call overrides the platform check made just above, so the online setting alone
		// decides whether the object stays active.
		gameObject.SetActive(OnLineSetting.instance.IosSettingShow);
	}

	void WriteReviewClicked()
	{
		DlogManager.DlogButtonOnClick("Map.WriteReview");
		SwrveActionManager.RateAppAction();
	}
	protected override void NextPosition()
	{
		CachedTransform.localPosition = new Vector3(0f, 630f, 0f);
	}
}
