using System;
using UnityEngine;

/// <summary>
/// The run's state: menus, running, paused. Restart starts a new run (the caller has paid for it);
/// a finished death shows the second chance.
/// </summary>
public class GameStateMachine : SingletonMonoBehaviour<GameStateMachine>
{
	private const float IPAD_MAX_ASPECT = 1.5f;

	public static event Action<GameState> StateChanged;
	public static event Action GameResetEvent;

	private GameState currentState = GameState.Menu;

	/// <summary>
	/// StateChanged hears only real changes.
	/// </summary>
	public GameState CurrentState
	{
		get { return currentState; }
		set
		{
			if (currentState != value)
			{
				currentState = value;
				if (StateChanged != null)
				{
					StateChanged(value);
				}
			}
		}
	}

	/// <summary>
	/// A 4:3-like screen (the long side under 1.5 times the short one).
	/// </summary>
	public static bool IsIpad()
	{
		return (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height) < IPAD_MAX_ASPECT;
	}

	private void OnEnable()
	{
		ThirdPersonCameraControl.OnDeathAnimationFinished += OpenSecondChance;
	}

	private void OnDisable()
	{
		ThirdPersonCameraControl.OnDeathAnimationFinished -= OpenSecondChance;
	}

	public void Restart()
	{
		SingletonMonoBehaviour<Profile>.Instance.ResetState();
		if (GameResetEvent != null)
		{
			GameResetEvent();
		}

		// The callers reset the level before (home, replay, first launch); its reset would drop a bought ammo booster, so the
		// run's gun is refilled here, with the booster's shots.
		SingletonMonoBehaviour<Actor>.Instance.ResetToStart(false);
		SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.ResetAmmo();
		CurrentState = GameState.IsRunning;
		SingletonMonoBehaviour<Actor>.Instance.StartRun();
	}

	public void Replay()
	{
		Restart();
	}

	public void Pause()
	{
		if (CurrentState == GameState.IsRunning)
		{
			CurrentState = GameState.IsPaused;
		}
	}

	public void Resume()
	{
		if (CurrentState == GameState.IsPaused)
		{
			CurrentState = GameState.IsRunning;
		}
	}

	public void OpenMap()
	{
		CurrentState = GameState.Menu;
	}

	/// <summary>
	/// Leaves the run for the menus.
	/// </summary>
	public void Menu()
	{
		SingletonMonoBehaviour<AbilityManager>.Instance.StopAbilities(AbilityType.All);
		CurrentState = GameState.Menu;
		SingletonMonoBehaviour<Actor>.Instance.ResetToStart();
	}

	private void OpenSecondChance()
	{
		if (CurrentState == GameState.IsRunning && SingletonMonoBehaviour<Actor>.Instance.isFullCollided)
		{
			UIManager.Get(SingletonMonoBehaviour<Profile>.Instance.SaveMeUIScreens).Open(false);
		}
	}
}
