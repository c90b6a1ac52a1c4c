using System;
using UnityEngine;

/// <summary>
/// The countdown of a timed offer; its end is kept in prefs as a UTC time so it runs on while the game
/// is closed.
/// </summary>
public class OfferTimer : MonoBehaviour
{
	private const string END_TIME_KEY = "OfferTimerEnd_";

	private string Key
	{
		get { return END_TIME_KEY + GetComponent<Offer>().OfferType; }
	}

	public TimeSpan LeftTime
	{
		get
		{
			long endTicks;
			if (!long.TryParse(CustomPlayerPrefs.GetString(Key), out endTicks))
			{
				return TimeSpan.Zero;
			}
			TimeSpan left = new DateTime(endTicks, DateTimeKind.Utc) - DateTime.UtcNow;
			return left > TimeSpan.Zero ? left : TimeSpan.Zero;
		}
	}

	public void StartTimer(TimeSpan duration)
	{
		CustomPlayerPrefs.SetString(Key, (DateTime.UtcNow + duration).Ticks.ToString(), true);
	}

	public void StopTimer()
	{
		CustomPlayerPrefs.SetString(Key, string.Empty, true);
	}
}
