using System;
using UnityEngine;

/// <summary>
/// A bought headstart starts with the next running state and lasts BoostValue seconds.
/// </summary>
public class HeadstartPowerup : SingletonMonoBehaviour<HeadstartPowerup>
{
	public static event Action HeadStartStart;
	public static event Action HeadStartEnd;

	private float timeLeft;
	private bool isActive;

	public int BoostValue { get; set; }

	public bool IsBought { get; set; }

	private void Update()
	{
		if (isActive)
		{
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0f)
			{
				isActive = false;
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
			if (HeadStartStart != null)
			{
				HeadStartStart();
			}
		}
	}
}
