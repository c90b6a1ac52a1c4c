using System;
using UnityEngine;

/// <summary>
/// The runner. It stays at z = 0 on one of three tracks (-1, 0, 1) while the world runs towards it
/// (GameManager), jumps and slides, and tells the screens about the run: reset, start, jump, slide,
/// full hit (death) and resurrection. Swipes on the screen move it while touch is active.
/// </summary>
public class Actor : SingletonMonoBehaviour<Actor>
{
	private const float SWIPE_DISTANCE = 50f;

	public static event Action InitRunEvent;
	public static event Action RunStartedEvent;
	public static event Action ResetToStartEvent;
	public static event Action ResurrectEvent;
	public static event Action FullHitEvent;
	public static event Action JumpEvent;
	public static event Action SlideEvent;
	public static event Action<ObstacleHitType, int> BuddyDeathEvent;

	public readonly int ResetHash = Animator.StringToHash("Reset");
	public readonly int ResetOnMapHash = Animator.StringToHash("ResetOnMap");
	public readonly int AppearOnMapHash = Animator.StringToHash("AppearOnMap");
	public readonly int DisappearOnMapHash = Animator.StringToHash("DisappearOnMap");
	public readonly int EnterInActionHash = Animator.StringToHash("EnterInAction");
	public readonly int AnimationStateIdHash = Animator.StringToHash("AnimationStateId");
	private readonly int JumpHash = Animator.StringToHash("Jump");
	private readonly int SlideHash = Animator.StringToHash("Slide");
	private readonly int DeathHash = Animator.StringToHash("Death");

	public GameObject switchCharactersRoot;
	public float trackWidth = 2f;

	[SerializeField]
	private SpeedController speedController = new SpeedController();
	[SerializeField]
	private float jumpDuration = 0.8f;
	[SerializeField]
	private float jumpHeight = 2.5f;
	[SerializeField]
	private float slideDuration = 0.8f;
	[SerializeField]
	private float strafeSpeed = 15f;

	[NonSerialized]
	public bool isFullCollided;
	[NonSerialized]
	public LevelComponentObstacle lastCollided;

	private RigController rigController;
	private Transform cachedTransform;
	private float jumpTimeLeft;
	private float slideTimeLeft;
	private int lastStrafeDirection;
	private TouchInfo lastSwipeTouch;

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

	public Vector3 Position
	{
		get { return CachedTransform.position; }
	}

	public SpeedController SpeedController
	{
		get { return speedController; }
	}

	public RigController RigController
	{
		get
		{
			if (rigController == null)
			{
				rigController = new RigController(switchCharactersRoot.transform);
			}
			return rigController;
		}
	}

	public Animator Animator
	{
		get { return RigController.CurrentRig != null ? RigController.CurrentRig.Animator : null; }
	}

	public float RunningTime { get; private set; }

	public int CurrentTrack { get; private set; }

	public bool TouchActive { get; set; }

	public bool IsJumping
	{
		get { return jumpTimeLeft > 0f; }
	}

	public bool IsSliding
	{
		get { return slideTimeLeft > 0f; }
	}

	/// <summary>
	/// The last quarter of the slide.
	/// </summary>
	public bool IsEndOfSlideAnimation
	{
		get { return IsSliding && slideTimeLeft < slideDuration * 0.25f; }
	}

	/// <summary>
	/// The ground height plus the jump's arc.
	/// </summary>
	public float ActualHeight
	{
		get
		{
			float jump = IsJumping ? Mathf.Sin(Mathf.PI * (1f - jumpTimeLeft / jumpDuration)) * jumpHeight : 0f;
			return SingletonMonoBehaviour<GameLayerController>.Instance.CurrentGroundHeight + jump;
		}
	}

	public bool IsCameraSpeedAccelerated
	{
		get { return SingletonMonoBehaviour<AbilityManager>.Instance.DashAbility.IsActived; }
	}

	private bool CanMove
	{
		get { return TouchActive && !isFullCollided && SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning; }
	}

	/// <summary>
	/// The heroes stand under the characters root; a runner made without one makes its own.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		if (switchCharactersRoot == null)
		{
			switchCharactersRoot = new GameObject("SwitchCharactersRoot");
			switchCharactersRoot.transform.SetParent(CachedTransform, false);
		}
	}

	private void OnEnable()
	{
		GunViewController.OnWeaponChanged += LoadRig;
		TouchManager.TouchMoveEvent += HandleTouchMove;
	}

	private void OnDisable()
	{
		GunViewController.OnWeaponChanged -= LoadRig;
		TouchManager.TouchMoveEvent -= HandleTouchMove;
	}

	private void Update()
	{
		if (SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState != GameState.IsRunning || isFullCollided)
		{
			return;
		}

		RunningTime += Time.deltaTime;
		speedController.UpdateSpeed(RunningTime, IsCameraSpeedAccelerated);
		jumpTimeLeft = Mathf.Max(0f, jumpTimeLeft - Time.deltaTime);
		slideTimeLeft = Mathf.Max(0f, slideTimeLeft - Time.deltaTime);

		Vector3 position = CachedTransform.position;
		position.x = Mathf.MoveTowards(position.x, CurrentTrack * trackWidth, strafeSpeed * Time.deltaTime);
		position.y = ActualHeight;
		CachedTransform.position = position;

		if (RigController.CurrentRig != null)
		{
			RigController.CurrentRig.SetFloatAnimatorParam(BuddyRig.RunTimeHash, RunningTime);
		}
	}

	private void FixedUpdate()
	{
		ThirdPersonCameraControl camera = SingletonMonoBehaviour<ThirdPersonCameraControl>.InstanceIfExist;
		if (camera != null)
		{
			camera.PostFixedUpdate();
		}
	}

	/// <summary>
	/// Starts the world's mover (GameManager), loads the current gun's hero and puts the runner at
	/// the start.
	/// </summary>
	public void Initialize()
	{
		GameManager gameManager = SingletonMonoBehaviour<GameManager>.Instance;
		LoadRig(SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon);
		ResetToStart();
	}

	/// <summary>
	/// Back to the start of the track with a new run's state; with resetLevel the listeners reset
	/// the level, the camera and the guns as well.
	/// </summary>
	public void ResetToStart(bool resetLevel = true)
	{
		isFullCollided = false;
		lastCollided = null;
		RunningTime = 0f;
		CurrentTrack = 0;
		jumpTimeLeft = 0f;
		slideTimeLeft = 0f;
		TouchActive = false;
		speedController.Reset();
		CachedTransform.position = Vector3.zero;
		SetRigTrigger(ResetHash);

		if (resetLevel && ResetToStartEvent != null)
		{
			ResetToStartEvent();
		}
	}

	/// <summary>
	/// The intro of a run and the run's start.
	/// </summary>
	public void StartRun()
	{
		if (InitRunEvent != null)
		{
			InitRunEvent();
		}
		if (RunStartedEvent != null)
		{
			RunStartedEvent();
		}
	}

	public void Jump()
	{
		if (CanMove && !IsJumping)
		{
			slideTimeLeft = 0f;
			jumpTimeLeft = jumpDuration;
			SetRigTrigger(JumpHash);
			if (JumpEvent != null)
			{
				JumpEvent();
			}
		}
	}

	public void Slide()
	{
		if (CanMove)
		{
			jumpTimeLeft = 0f;
			slideTimeLeft = slideDuration;
			SetRigTrigger(SlideHash);
			if (SlideEvent != null)
			{
				SlideEvent();
			}
		}
	}

	/// <summary>
	/// The run ends here unless the player is saved: the runner stops and its death is shown.
	/// </summary>
	public void FullHit(LevelComponentObstacle obstacle)
	{
		if (isFullCollided)
		{
			return;
		}

		isFullCollided = true;
		lastCollided = obstacle;
		SetRigTrigger(DeathHash);

		if (FullHitEvent != null)
		{
			FullHitEvent();
		}
		if (BuddyDeathEvent != null)
		{
			BuddyDeathEvent(obstacle.HitType, CurrentTrack);
		}
	}

	/// <summary>
	/// A second chance: the runner goes on from the centre track.
	/// </summary>
	public void Resurrect()
	{
		isFullCollided = false;
		lastCollided = null;
		CurrentTrack = 0;
		jumpTimeLeft = 0f;
		slideTimeLeft = 0f;
		CachedTransform.position = new Vector3(0f, GameLayerController.DEFAULT_GROUND_HEIGHT, 0f);
		TouchActive = true;

		if (ResurrectEvent != null)
		{
			ResurrectEvent();
		}
	}

	/// <summary>
	/// The side of the last strafe (-1 left, 1 right), for the death camera of a side hit.
	/// </summary>
	public int GetStrafeId(int trackId)
	{
		return lastStrafeDirection;
	}

	/// <summary>
	/// One track to the left (-1) or right (1); at the edge only the camera's bump plays.
	/// </summary>
	public void Strafe(int direction)
	{
		if (!CanMove)
		{
			return;
		}

		// The camera reads the track the runner leaves, so it hears of the move first.
		ThirdPersonCameraControl camera = SingletonMonoBehaviour<ThirdPersonCameraControl>.InstanceIfExist;
		if (camera != null)
		{
			if (direction < 0)
			{
				camera.MoveToLeftTrack();
			}
			else
			{
				camera.MoveToRightTrack();
			}
		}

		lastStrafeDirection = direction;
		CurrentTrack = Mathf.Clamp(CurrentTrack + direction, -1, 1);
	}

	private void LoadRig(ShootingGun gun)
	{
		RigController.LoadRig(gun);
	}

	private void SetRigTrigger(int hash)
	{
		if (Animator != null)
		{
			Animator.SetTrigger(hash);
		}
	}

	/// <summary>
	/// One move per touch: the first time it has gone SWIPE_DISTANCE pixels, along its longer axis.
	/// </summary>
	private void HandleTouchMove(TouchInfo touch)
	{
		if (touch == lastSwipeTouch)
		{
			return;
		}

		Vector2 diff = touch.position - touch.startPosition;
		if (diff.magnitude < SWIPE_DISTANCE)
		{
			return;
		}

		lastSwipeTouch = touch;
		if (Mathf.Abs(diff.x) > Mathf.Abs(diff.y))
		{
			Strafe(diff.x > 0 ? 1 : -1);
		}
		else if (diff.y > 0)
		{
			Jump();
		}
		else
		{
			Slide();
		}
	}
}
