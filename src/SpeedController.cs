using System;
using UnityEngine;

/// <summary>
/// The runner's speed: it grows with the running time up to a top speed, and a dash adds to it.
/// </summary>
[Serializable]
public class SpeedController
{
	[SerializeField]
	private float startSpeed = 15f;
	[SerializeField]
	private float maxSpeed = 30f;
	[SerializeField]
	private float acceleration = 0.1f;
	[SerializeField]
	private float dashMultiplier = 1.5f;

	private float currentSpeed = -1f;

	/// <summary>
	/// Units a second; the start speed until the run has updated it.
	/// </summary>
	public float CurrentSpeed
	{
		get { return currentSpeed < 0f ? startSpeed : currentSpeed; }
	}

	/// <summary>
	/// The speed against the start speed: 1.5 at 22.5 with a start of 15.
	/// </summary>
	public float SpeedScale
	{
		get { return CurrentSpeed / startSpeed; }
	}

	/// <summary>
	/// With a start of 15 and 0.1 a second, 60 s of running gives 21.
	/// </summary>
	public void UpdateSpeed(float runningTime, bool isDash)
	{
		currentSpeed = Mathf.Min(maxSpeed, startSpeed + acceleration * runningTime) * (isDash ? dashMultiplier : 1f);
	}

	public void Reset()
	{
		currentSpeed = startSpeed;
	}
}
