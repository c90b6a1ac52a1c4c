using System;

/// <summary>
/// This device's id: made once and kept in the prefs.
/// </summary>
public static class DeviceInfo
{
	private const string UUID_KEY = "DeviceUUID";

	public static string UUID
	{
		get
		{
			if (!CustomPlayerPrefs.HasKey(UUID_KEY))
			{
				CustomPlayerPrefs.SetString(UUID_KEY, Guid.NewGuid().ToString("N"), true);
			}
			return CustomPlayerPrefs.GetString(UUID_KEY);
		}
	}
}
