using System.Collections.Generic;

/// <summary>
/// The tuned parameters of the guns: resource "&lt;gun&gt;.ammo", one attribute per GunsParamsEnum
/// value; the low ammo share is in the guns' general resource.
/// </summary>
public static class Parser
{
	public static float GetGunParamByKey(string gunKey, GunsParamsEnum param)
	{
		return SwrveCustomResourceManager.GetValue(gunKey + SwrveCustomResourceManager.AMMO_PARAMS, param.ToString(), 0f);
	}

	/// <summary>
	/// The extra ammo of each ammo booster upgrade, e.g. "10,15,20".
	/// </summary>
	public static List<int> GetAmmoBoosterParams(string gunKey, GunsParamsEnum param)
	{
		return SwrveCustomResourceManager.GetTList(gunKey + SwrveCustomResourceManager.AMMO_PARAMS, param.ToString(), new List<int>());
	}

	public static float GetLowAmmoPercent(float defaultPercent)
	{
		return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.GUN_GENERAL_RES_KEY, SwrveCustomResourceManager.GUN_GENERAL_LOW_PERCENT_KEY, defaultPercent);
	}
}
