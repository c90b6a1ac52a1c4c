using System;
using UnityEngine;

/// <summary>
/// A bought headstart starts with the next running state and lasts BoostValue seconds: the level runs
/// its coin chunks instead of the floor's obstacles meanwhile, and the floor comes back after the
/// headstart's end chunk. A reset of the runner stops it.
/// </summary>
public class HeadstartPowerup : SingletonMonoBehaviour<HeadstartPowerup>
{
	public static event Action HeadStartStart;
	public static event Action HeadStartEnd;

	private float timeLeft;
	private bool isActive;

	public int BoostValue { get; set; }

	public bool IsBought { get; set; }

	private void OnEnable()
	{
		Actor.ResetToStartEvent += Actor_ResetToStartEvent;
	}

	private void OnDisable()
	{
		Actor.ResetToStartEvent -= Actor_ResetToStartEvent;
	}

	private void Update()
	{
		if (isActive)
		{
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0f)
			{
				isActive = false;
				SingletonMonoBehaviour<GameLayerController>.Instance.StopSpawnCoins();
				if (HeadStartEnd != null)
				{
					HeadStartEnd();
				}
			}
		}
		else if (IsBought && SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning)
		{
			IsBought = false;
			isActive = true;
			timeLeft = BoostValue;
			SingletonMonoBehaviour<GameLayerController>.Instance.StartSpawnCoins();
			if (HeadStartStart != null)
			{
				HeadStartStart();
			}
		}
	}

	private void Actor_ResetToStartEvent()
	{
		if (isActive)
		{
			isActive = false;
			SingletonMonoBehaviour<GameLayerController>.Instance.HeadstartStoped();
		}
	}
}
