using System;
using UnityEngine;

/// <summary>
/// Counts down to the next regenerated energy unit while energy is below full. The countdown's start is
/// kept in prefs as a UTC time, so time spent away from the game counts too.
/// </summary>
public class EnergyTimer : MonoBehaviour
{
	private const string START_TIME_KEY = "EnergyRegenerationStart";

	public static event Action OnOneEnergyRegenerated;
	public static event Action<string> OnTimerCallDownEvent;
	public static event Action OnTimerWasActivatedEvent;

	private DateTime sessionStart;
	private DateTime startTime;
	private bool isActive;
	private float lastCallDownTime = float.MinValue;

	/// <summary>
	/// Real time since this session began (paused or not), placed on the UTC clock.
	/// </summary>
	private DateTime Now
	{
		get { return sessionStart.AddSeconds(Time.realtimeSinceStartup); }
	}

	private EnergyManager Manager
	{
		get { return SingletonMonoBehaviour<EnergyManager>.Instance; }
	}

	/// <summary>
	/// Time to the next unit as "mm:ss"; empty while energy is full.
	/// </summary>
	public string TimerString
	{
		get
		{
			if (!isActive)
			{
				return string.Empty;
			}
			TimeSpan left = TimeSpan.FromSeconds(Math.Max(0.0, Manager.RegenerationTime - (Now - startTime).TotalSeconds));
			return string.Format("{0:00}:{1:00}", (int)left.TotalMinutes, left.Seconds);
		}
	}

	private void Awake()
	{
		sessionStart = DateTime.UtcNow.AddSeconds(-Time.realtimeSinceStartup);
	}

	private void Update()
	{
		if (Manager.EnergyAmount >= Manager.EnergyFullAmount)
		{
			if (isActive || CustomPlayerPrefs.GetString(START_TIME_KEY) != string.Empty)
			{
				isActive = false;
				CustomPlayerPrefs.SetString(START_TIME_KEY, string.Empty, true);
			}
			return;
		}
		if (!isActive)
		{
			Activate();
		}
		float period = Manager.RegenerationTime;
		while (isActive && (Now - startTime).TotalSeconds >= period)
		{
			startTime = startTime.AddSeconds(period);
			SaveStartTime();
			Manager.RegenerateOne();
			if (OnOneEnergyRegenerated != null)
			{
				OnOneEnergyRegenerated();
			}
			isActive = Manager.EnergyAmount < Manager.EnergyFullAmount;
		}
		if (Time.time - lastCallDownTime >= 1f)
		{
			lastCallDownTime = Time.time;
			if (OnTimerCallDownEvent != null)
			{
				OnTimerCallDownEvent(TimerString);
			}
		}
	}

	/// <summary>
	/// A countdown saved by an earlier session goes on from its start; a start ahead of the clock is
	/// taken as now.
	/// </summary>
	private void Activate()
	{
		startTime = Now;
		long savedTicks;
		if (long.TryParse(CustomPlayerPrefs.GetString(START_TIME_KEY), out savedTicks) && savedTicks < startTime.Ticks)
		{
			startTime = new DateTime(savedTicks, DateTimeKind.Utc);
		}
		SaveStartTime();
		isActive = true;
		if (OnTimerWasActivatedEvent != null)
		{
			OnTimerWasActivatedEvent();
		}
	}

	private void SaveStartTime()
	{
		CustomPlayerPrefs.SetString(START_TIME_KEY, startTime.Ticks.ToString(), true);
	}
}
