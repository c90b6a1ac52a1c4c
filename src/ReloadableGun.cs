using System;
using UnityEngine;

/// <summary>
/// A gun that fires from a clip: when the clip is spent the gun reloads for the reload time (unless
/// it shoots without reloading). It works only while it is the gun in hand and the run goes on.
/// </summary>
public abstract class ReloadableGun : Gun
{
	public static event Action OnStartReload;
	public static event Action<bool> OnEndReload;

	[SerializeField]
	private GunImplementation implementation = new GunImplementation();

	private bool isReloading;
	private float reloadTimeLeft;

	protected GunImplementation Implementation
	{
		get { return implementation; }
	}

	/// <summary>
	/// Ammo left in the clip.
	/// </summary>
	protected int CurrentFire { get; set; }

	public virtual bool IsActive { get; set; }

	public virtual bool CanFire
	{
		get { return IsActive && !isReloading && (CurrentFire > 0 || implementation.shootWithoutReloading); }
	}

	/// <summary>
	/// From 0 when a reload starts to 1 when it ends.
	/// </summary>
	public float ReloadProgress
	{
		get { return isReloading ? 1f - reloadTimeLeft / implementation.reloadTime : 0f; }
	}

	protected virtual void Awake()
	{
		CurrentFire = implementation.clipSize;
	}

	protected virtual void Start()
	{
	}

	private void Update()
	{
		if (IsActive && SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning)
		{
			UpdateState();
		}
	}

	protected virtual void UpdateState()
	{
		if (isReloading)
		{
			reloadTimeLeft -= Time.deltaTime;
			if (reloadTimeLeft <= 0f)
			{
				Reload(true, true);
			}
		}
		else if (CurrentFire <= 0 && !implementation.shootWithoutReloading)
		{
			StartReload();
		}
	}

	protected virtual void StartReload()
	{
		if (!isReloading)
		{
			isReloading = true;
			reloadTimeLeft = implementation.reloadTime;
			if (OnStartReload != null)
			{
				OnStartReload();
			}
		}
	}

	/// <summary>
	/// With isResetLoad the clip is full at once and a running reload ends; without it a running
	/// reload goes on (the listeners are told either way).
	/// </summary>
	protected void Reload(bool playSound, bool isResetLoad)
	{
		if (isResetLoad)
		{
			isReloading = false;
			CurrentFire = implementation.clipSize;
		}
		if (playSound)
		{
			SoundsManager.Play("Reload");
		}
		if (OnEndReload != null)
		{
			OnEndReload(isResetLoad);
		}
	}

	public virtual void Take()
	{
		IsActive = true;
	}

	public virtual void UnTake()
	{
		IsActive = false;
	}
}
