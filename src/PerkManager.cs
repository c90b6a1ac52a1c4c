/// <summary>
/// Texts of the perks a gun gains with its levels, named by the perks table ("GunId.level" gives the
/// text key).
/// </summary>
public static class PerkManager
{
	private const string DEFAULT_KEY_PREFIX = "gui.perk.";

	public static string PercDescriptionByLevel(int level, Gun gun)
	{
		string key = gun.GunId + "." + level;
		string textKey = SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.PERKS_KEY, key, DEFAULT_KEY_PREFIX + key);
		return LocalisationManager.Instance.GetTextByKey(textKey);
	}
}
