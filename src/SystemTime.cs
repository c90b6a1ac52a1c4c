using System;

/// <summary>
/// The clock the game counts days and timers by.
/// </summary>
public static class SystemTime
{
	private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Seconds since 1970-01-01 UTC.
	/// </summary>
	public static double time
	{
		get { return (DateTime.UtcNow - Epoch).TotalSeconds; }
	}
}
