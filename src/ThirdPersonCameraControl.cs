/*
 * Moves the third-person gameplay camera mostly by feeding its Animator. OnEnable subscribes to
 * actor, ability, splash, ground and gyro events, and each handler turns one of them into triggers
 * or integers for strafes, jumps, slides, dashes, shakes, intros and death; OnDisable removes the
 * same subscriptions. Vertical following is separate: PostFixedUpdate, which is called from
 * outside, smooth-damps the transform's height toward the actor's while the game is running. A
 * death may set a mirrored mode that LateUpdate applies to the aim and camera offsets, plays a
 * shake, and after a short delay starts the death camera and a coroutine that raises
 * OnDeathAnimationFinished once that state has played out.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThirdPersonCameraControl : SingletonMonoBehaviour<ThirdPersonCameraControl>
{
	/// <summary>
	/// Animator layer whose current and next states the jump and slide handlers inspect.
	/// </summary>
	private const int locomotionLayerIndex = 3;

	/// <summary>
	/// Negative ids pick the fixed shakes; ShakeInFatality sends a hit type's integer value through
	/// the same ShakeId parameter.
	/// </summary>
	private const int SMALL_SHAKE_ID = -1;
	private const int LARGE_SHAKE_ID = -2;
	private const int AIR_STRIKE_SHAKE_ID = -3;
	private const int INTRO_SHAKE_ID = -4;
	/// <summary>
	/// Seconds OnBuddyDeath waits after the large shake before triggering the death camera.
	/// </summary>
	private const float LARGE_SHAKE_ANIMATION_TIME = 0.25f;

	[SerializeField] private Transform aimTransform;
	[SerializeField] private Transform cameraTransform;
	[SerializeField] private Camera cam;
	[SerializeField] private Camera effectsCamera;
	[SerializeField] private CameraViewPortSetter cameraViewPortSetter;
	[SerializeField] private CameraBoundsController cameraBoundsController;
	[SerializeField] private GyroController gyroControl;

	/// <summary>
	/// Speed caps for vertical following: maxFollowSpeed is used while the actor reports
	/// accelerated camera speed, otherwise minFollowSpeed; smoothCoef is the SmoothDamp smooth
	/// time.
	/// </summary>
	[SerializeField] private float minFollowSpeed;
	[SerializeField] private float maxFollowSpeed;
	[SerializeField] private float smoothCoef;

	private Animator cachedAnimator;
	/// <summary>
	/// Set on a death on a negative track unless the hit was a strafe; cleared by the intro idle
	/// reset and by resurrection.
	/// </summary>
	private bool isAnimationFlipped;
	/// <summary>
	/// Becomes true at the first splash fade-out and decides which first-launch intro trigger
	/// PlayIntroIdleAnimation fires.
	/// </summary>
	private bool isSplashIntroWasShowed = false;
	private Transform cachedTransform;

	public static event System.Action OnDeathAnimationFinished;
	public static event System.Action OnIntroHalfTurn;
	public static event System.Action OnIntroStart;

	private int currentHeightChangingAmount;
	private float followSpeed;
	/// <summary>
	/// SmoothDamp's velocity state; it must persist between PostFixedUpdate calls for the damping
	/// to stay continuous.
	/// </summary>
	private Vector3 smoothVelocity;

	/// <summary>
	/// The three Locomotion-prefixed hashes are compared with the fullPathHash of state info; the
	/// rest are parameter names.
	/// </summary>
	private readonly int JumpHash = Animator.StringToHash("Locomotion.JumpAdditive");
	private readonly int SlideHash = Animator.StringToHash("Locomotion.SlideAdditive");
	private readonly int IdleHash = Animator.StringToHash("Locomotion.GameplayAdditive");
	private readonly int DashOutHash = Animator.StringToHash("DashOut");
	private readonly int DashInHash = Animator.StringToHash("DashIn");
	private readonly int DownHash = Animator.StringToHash("Down");
	private readonly int TrackIdHash = Animator.StringToHash("TrackId");
	private readonly int StrafeRightHash = Animator.StringToHash("StrafeRight");
	private readonly int StrafeLeftHash = Animator.StringToHash("StrafeLeft");
	private readonly int IsAnyStateHash = Animator.StringToHash("IsAnyState");
	private readonly int SlideTriggerHash = Animator.StringToHash("Slide");
	private readonly int JumpTriggerHash = Animator.StringToHash("Jump");
	private readonly int ResetTrackHash = Animator.StringToHash("ResetTrack");
	private readonly int ForceGameplayHash = Animator.StringToHash("ForceGameplay");
	private readonly int ResetToIntroHash = Animator.StringToHash("ResetToIntro");
	private readonly int IntroStartHash = Animator.StringToHash("IntroStart");
	private readonly int StrafeSideHash = Animator.StringToHash("StrafeSide");
	private readonly int DeathCamHash = Animator.StringToHash("DeathCam");
	private readonly int DeathIdHash = Animator.StringToHash("DeathId");
	private readonly int ShakeHash = Animator.StringToHash("Shake");
	private readonly int ShakeIdHash = Animator.StringToHash("ShakeId");
	private readonly int ResetToFirstLaunchIntro = Animator.StringToHash("ResetToFirstLaunchIntro");
	private readonly int PreResetToFirstLaunchIntro = Animator.StringToHash("PreResetToFirstLaunchIntro");
	private readonly int ChallengeIdleIntro = Animator.StringToHash("ChallengeIdle");
	private readonly int GyroX = Animator.StringToHash("GyroX");
	private readonly int GyroY = Animator.StringToHash("GyroY");
	private readonly int IsForseStrafe = Animator.StringToHash("IsForseStrafe");
	private readonly int FinishHash = Animator.StringToHash("Finish");

	private Transform CachedTransform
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

	public CameraBoundsController CameraBoundsController
	{
		get
		{
			return cameraBoundsController;
		}
	}

	public CameraViewPortSetter CameraViewPortSetter
	{
		get
		{
			return cameraViewPortSetter;
		}
	}

	public Transform CameraTransform
	{
		get
		{
			return cameraTransform;
		}
	}

	public Animator Animator
	{
		get
		{
			if (cachedAnimator == null)
			{
				cachedAnimator = GetComponent<Animator>();
			}
			return cachedAnimator;
		}
	}

	public GyroController GyroControl
	{
		get
		{
			return gyroControl;
		}
	}

	/// <summary>
	/// Notification keys are built from the enum name, for example "OnActivated_Dash". Every
	/// subscription here is removed again in OnDisable, so the static events do not keep holding
	/// this object.
	/// </summary>
	private void OnEnable()
	{
		NotificationCenter.Add("OnActivated_" + AbilityType.Dash, OnDashActivated);
		NotificationCenter.Add("OnStopped_" + AbilityType.Dash, OnDashStopped);

		NotificationCenter.Add("OnActivated_" + AbilityType.AirStrike, AirStrike_OnActivated);


		Actor.JumpEvent += OnActorJump;
		Actor.SlideEvent += OnActorSlide;

		Actor.InitRunEvent += PlayIntroStartAnimation;
		Actor.ResetToStartEvent += PlayIntroIdleAnimation;
		Actor.ResurrectEvent += SetGameplayCamera;
		Actor.BuddyDeathEvent += OnBuddyDeath;
		SplashLoader.SplashIntroFadeOut += SplashIntroFadeOut;
        NewSplashLoader.SplashIntroFadeOut += SplashIntroFadeOut;

		GameLayerController.OnResetGroundHeight += Handler_GameLayerController_OnResetGroundHeight;
		gyroControl.OnGyroUpdate += HandleOnGyroUpdate;
	}

	private void OnDisable()
	{
		NotificationCenter.Remove("OnActivated_" + AbilityType.Dash, OnDashActivated);
		NotificationCenter.Remove("OnStopped_" + AbilityType.Dash, OnDashStopped);

		NotificationCenter.Remove("OnActivated_" + AbilityType.AirStrike, AirStrike_OnActivated);

		Actor.JumpEvent -= OnActorJump;
		Actor.SlideEvent -= OnActorSlide;

		Actor.InitRunEvent -= PlayIntroStartAnimation;
		Actor.ResetToStartEvent -= PlayIntroIdleAnimation;
		Actor.ResurrectEvent -= SetGameplayCamera;
		Actor.BuddyDeathEvent -= OnBuddyDeath;
		SplashLoader.SplashIntroFadeOut -= SplashIntroFadeOut;
        NewSplashLoader.SplashIntroFadeOut -= SplashIntroFadeOut;

		GameLayerController.OnResetGroundHeight -= Handler_GameLayerController_OnResetGroundHeight;
		gyroControl.OnGyroUpdate -= HandleOnGyroUpdate;
	}

	/// <summary>
	/// Runs after the frame's animation has written the offsets; negating local X mirrors them left
	/// to right, so an x of 1.5 becomes -1.5.
	/// </summary>
	private void LateUpdate()
	{
		if (isAnimationFlipped)
		{
			aimTransform.localPosition = new Vector3(-aimTransform.localPosition.x, aimTransform.localPosition.y, aimTransform.localPosition.z);
			cameraTransform.localPosition = new Vector3(-cameraTransform.localPosition.x, cameraTransform.localPosition.y, cameraTransform.localPosition.z);
		}
	}

	/// <summary>
	/// Only the height is damped: both vectors carry just y, and Translate moves along up by the
	/// remaining y difference.
	/// </summary>
	public void PostFixedUpdate()
	{
		if (SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning)
		{
			var heightOffset = Mathf.Abs(SingletonMonoBehaviour<Actor>.Instance.ActualHeight - CachedTransform.position.y);
			// Skips all damping once the camera already sits at the actor's height.
			if (heightOffset > float.Epsilon)
			{
				followSpeed = SingletonMonoBehaviour<Actor>.Instance.IsCameraSpeedAccelerated ? maxFollowSpeed : minFollowSpeed;
				var currentPosition = Vector3.up * CachedTransform.position.y;
				var targetPosition = Vector3.up * SingletonMonoBehaviour<Actor>.Instance.ActualHeight;
				var newPosition = Vector3.SmoothDamp(currentPosition, targetPosition, ref smoothVelocity, smoothCoef, followSpeed).y;
				CachedTransform.Translate(Vector3.up * (newPosition - CachedTransform.position.y));
			}
		}
	}

	public Camera GetCamera()
	{
		return cam;
	}

	public void DisableCamera()
	{
		cam.enabled = false;
	}

	public void EnableCamera()
	{
		cam.enabled = true;
	}

	public void DisableEffectCamera()
	{
		effectsCamera.enabled = false;
	}

	public void EnableEffectCamera()
	{
		effectsCamera.enabled = true;
	}

	public void SmallShake()
	{
		Shake(SMALL_SHAKE_ID);
	}

	public void LargeShake()
	{
		Shake(LARGE_SHAKE_ID);
	}

	public void MoveToLeftTrack(bool isForsed = false)
	{
		OnActorStrafeLeft(isForsed);
	}

	public void MoveToRightTrack(bool isForsed = false)
	{
		OnActorStrafeRight(isForsed);
	}

	public void PlayChallegeIdleAnimation()
	{
		// Jumps layer 0 straight to the end of ChallengeIdle (normalized time 1) and mutes layers
		// 1 to 4; PlayIntroIdleAnimation restores them to weight 1.
		Animator.ResetTrigger(ResetToIntroHash);
		Animator.SetTrigger(ChallengeIdleIntro);
		Animator.Play("ChallengeIdle", 0, 1.0f);

		for (int i = 1; i < 5; i++)
		{
			SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.Animator.SetLayerWeight(i, 0);
		}
	}

	public void PlayIntroIdleAnimation()
	{
		for (int i = 1; i < 5; i++)
		{
			SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.Animator.SetLayerWeight(i, 1);
		}

		isAnimationFlipped = false;

		// Resets to the origin and the centre track before the intro trigger, so the intro starts
		// from a known pose.
		CachedTransform.position = Vector3.zero;
		Animator.SetInteger(TrackIdHash, 0);
		Animator.SetTrigger(ResetTrackHash);
		Animator.ResetTrigger(ChallengeIdleIntro);

		// A FirstLaunchState below 1 selects the first-launch intro: ResetToFirstLaunchIntro if
		// the splash has already faded, otherwise PreResetToFirstLaunchIntro; other states use the
		// regular intro.
		if (((int)SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState < 1))
		{
			if (isSplashIntroWasShowed)
			{
				Animator.SetTrigger(ResetToFirstLaunchIntro);
			}
			else
			{
				Animator.SetTrigger(PreResetToFirstLaunchIntro);
			}
		}
		else
		{
			Animator.SetTrigger(ResetToIntroHash);
		}
	}

	public void MoveCameraToRightTrack()
	{
		// Clearing the opposite strafe trigger keeps a queued opposite move from firing after this
		// one.
		Animator.ResetTrigger(StrafeLeftHash);
		Animator.SetInteger(TrackIdHash, 0);
		Animator.SetTrigger(StrafeRightHash);
	}

	public void MoveCameraToLeftTrack()
	{
		Animator.ResetTrigger(StrafeRightHash);
		Animator.SetInteger(TrackIdHash, 0);
		Animator.SetTrigger(StrafeLeftHash);
	}

	public void PlayFinishAnimation()
	{
		Animator.SetTrigger(FinishHash);
	}

	void Handler_GameLayerController_OnResetGroundHeight()
	{
		CachedTransform.SetGlobalPositionY(0f);
	}

	void HandleOnGyroUpdate(float x, float y)
	{
		Animator.SetFloat(GyroX, x);
		Animator.SetFloat(GyroY, y);
	}

	void OnDashStopped()
	{
		// No dash-out transition is triggered while the actor is fully collided.
		if (!SingletonMonoBehaviour<Actor>.Instance.isFullCollided)
		{
			Animator.SetTrigger(DashOutHash);
		}
	}

	void OnDashActivated()
	{
		Animator.SetTrigger(DashInHash);
		SmallShake();
	}

	void Fire_OnIntroHalfTurn()
	{
		// Raised only when there are subscribers, which avoids calling a null delegate.
		if (OnIntroHalfTurn != null)
		{
			OnIntroHalfTurn();
		}
	}

	void Fire_OnIntroStart()
	{
		if (OnIntroStart != null)
		{
			OnIntroStart();
		}
	}

	void PlaySlideAnimation()
	{
		Animator.SetBool(DownHash, true);
	}

	void OnActorStrafeRight(bool isForsed = false)
	{
		bool shouldPlay = true;

		// While running and not fully collided: below track 1, or when forced, it passes the
		// current track and strafes right, staying silent unless forced; at track 1 or above it
		// sends TrackId 2 and plays HalfHit. For example, CurrentTrack 0 gives TrackId 0 with no
		// sound, and CurrentTrack 1 gives TrackId 2 with sound. When collided or not running, only
		// the sound plays.
		if (!SingletonMonoBehaviour<Actor>.Instance.isFullCollided && SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning)
		{
			if ((SingletonMonoBehaviour<Actor>.Instance.CurrentTrack < 1) || isForsed)
			{
				Animator.SetBool(IsForseStrafe, isForsed);

				Animator.ResetTrigger(StrafeLeftHash);
				Animator.SetInteger(TrackIdHash, SingletonMonoBehaviour<Actor>.Instance.CurrentTrack);
				Animator.SetTrigger(StrafeRightHash);

				if (!isForsed)
				{
					shouldPlay = false;
				}
			}
			else
			{
				Animator.SetInteger(TrackIdHash, 2);
				Animator.SetTrigger(StrafeRightHash);
			}
		}

		if (shouldPlay)
		{
		  	SoundsManager.Play("HalfHit");
		}
	}

	void OnActorStrafeLeft(bool isForsed = false)
	{
		bool shouldPlay = true;

		if (!SingletonMonoBehaviour<Actor>.Instance.isFullCollided && SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning)
		{
			// Mirror of the right strafe: above track -1, or when forced, it moves left and stays
			// silent unless forced; at -1 or below it sends TrackId -2 and plays HalfHit.
			if ((SingletonMonoBehaviour<Actor>.Instance.CurrentTrack > -1) || isForsed)
			{
				Animator.SetBool(IsForseStrafe, isForsed);

				Animator.ResetTrigger(StrafeRightHash);
				Animator.SetInteger(TrackIdHash, SingletonMonoBehaviour<Actor>.Instance.CurrentTrack);
				Animator.SetTrigger(StrafeLeftHash);

				if (!isForsed)
				{
					shouldPlay = false;
				}
			}
			else
			{
				Animator.SetInteger(TrackIdHash, -2);
				Animator.SetTrigger(StrafeLeftHash);
			}
		}

		if (shouldPlay)
		{
		  	SoundsManager.Play("HalfHit");
		}
	}

	void OnActorSlide()
	{
		// If the locomotion layer is already sliding, or is transitioning into the gameplay idle
		// state, IsAnyState fires too; Slide always fires.
		if (Animator.GetCurrentAnimatorStateInfo(locomotionLayerIndex).fullPathHash == SlideHash ||
			(Animator.IsInTransition(locomotionLayerIndex) && Animator.GetNextAnimatorStateInfo(locomotionLayerIndex).fullPathHash == IdleHash))
		{
			Animator.SetTrigger(IsAnyStateHash);
		}

		Animator.SetTrigger(SlideTriggerHash);
	}

	void OnActorJump()
	{
		// Same rule as for sliding, checked against the jump state.
		if (Animator.GetCurrentAnimatorStateInfo(locomotionLayerIndex).fullPathHash == JumpHash ||
			(Animator.IsInTransition(locomotionLayerIndex) && Animator.GetNextAnimatorStateInfo(locomotionLayerIndex).fullPathHash == IdleHash))
		{
			Animator.SetTrigger(IsAnyStateHash);
		}

		Animator.SetTrigger(JumpTriggerHash);
	}

	void OnBuddyDeath(ObstacleHitType hitType, int trackId)
	{
		// Mirrors only for deaths on a negative track that were not strafe hits: trackId -1 with
		// any other hit type flips, while a strafe hit never does.
		isAnimationFlipped = trackId < 0 && !(hitType == ObstacleHitType.Strafe);
		Animator.ResetTrigger(StrafeRightHash);
		Animator.ResetTrigger(StrafeLeftHash);
		Animator.SetTrigger(ResetTrackHash);
		Animator.SetInteger(TrackIdHash, 0);
		// Forces an animator step so the track reset is evaluated now, before the transform is
		// placed on the death track.
		Animator.Update(Time.deltaTime);
		// Places the camera at the lane's x, which is trackId times trackWidth (for example -1 ×
		// 2.5 = -2.5), at the current ground height.
		CachedTransform.position = new Vector3(trackId * SingletonMonoBehaviour<Actor>.Instance.trackWidth, SingletonMonoBehaviour<GameLayerController>.Instance.CurrentGroundHeight, 0);
		if (hitType == ObstacleHitType.Strafe)
		{
			Animator.SetInteger(StrafeSideHash, SingletonMonoBehaviour<Actor>.Instance.GetStrafeId(trackId));
		}

		LargeShake();

		// The hit type's integer value becomes DeathId once the delayed death camera starts.
		int typeId = (int)hitType;

		SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
		{
			Animator.SetTrigger(DeathCamHash);
			Animator.SetInteger(DeathIdHash, typeId);
			StartCoroutine(DeathAnimationFinished());
		}, LARGE_SHAKE_ANIMATION_TIME);
	}

	System.Collections.IEnumerator DeathAnimationFinished()
	{
		// Waits for the frame end so the death trigger has been applied, then waits until layer 0
		// stops transitioning, so length is read from the state the transition reached.
		yield return new WaitForEndOfFrame();

		while (Animator.IsInTransition(0))
		{
			yield return null;
		}

		var animationDuration = Animator.GetCurrentAnimatorStateInfo(0).length;

		SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
		{
			if (OnDeathAnimationFinished != null)
			{
				OnDeathAnimationFinished();
			}
		}, animationDuration);
	}

	void PlayIntroStartAnimation()
	{
		// Clears pending intro reset triggers so none of them can fire after IntroStart.
		Animator.ResetTrigger(ResetToIntroHash);
		Animator.ResetTrigger(ResetToFirstLaunchIntro);
		Animator.ResetTrigger(PreResetToFirstLaunchIntro);
		Animator.SetTrigger(IntroStartHash);
	}

	void SplashIntroFadeOut()
	{
		// On first launch, the first-launch intro trigger fires 2.5 seconds after the fade; the
		// flag is set in every case.
		if ((int)SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState < 1)
		{
			StartCoroutine(ResetToFirstLaunchIntroIEnumerator());
		}

		isSplashIntroWasShowed = true;
	}

	private System.Collections.IEnumerator ResetToFirstLaunchIntroIEnumerator()
	{
		yield return new WaitForSeconds(2.5f);
		Animator.SetTrigger(ResetToFirstLaunchIntro);
	}

	void SetGameplayCamera()
	{
		// Resurrection clears the mirror and recentres on track 0 at ground height before forcing
		// gameplay.
		isAnimationFlipped = false;
		CachedTransform.position = new Vector3(0, SingletonMonoBehaviour<GameLayerController>.Instance.CurrentGroundHeight, 0);
		Animator.SetTrigger(ForceGameplayHash);
		Animator.SetInteger(TrackIdHash, 0);
		Animator.SetTrigger(ResetTrackHash);
	}

	void Shake(int shakeId)
	{
		// ShakeId is written before the trigger so the shake transition reads the new id.
		Animator.SetInteger(ShakeIdHash, shakeId);
		Animator.SetTrigger(ShakeHash);
	}

	void AirStrike_OnActivated()
	{
		Shake(AIR_STRIKE_SHAKE_ID);
	}

	void ShakeInFatality()
	{
		// No shake is played when no collision has been recorded.
		if (SingletonMonoBehaviour<Actor>.Instance.lastCollided != null)
		{
			Shake((int)SingletonMonoBehaviour<Actor>.Instance.lastCollided.HitType);
		}
	}

	void IntroShake()
	{
		Shake(INTRO_SHAKE_ID);
	}
}
