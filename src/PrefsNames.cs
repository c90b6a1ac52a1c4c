/// <summary>
/// Keys of the values that the scene chain keeps in the player prefs.
/// </summary>
public static class PrefsNames
{
	public const string IntroScenePlayed = "IntroScenePlayed";
	public const string IntroSceneWasPlayedNow = "IntroSceneWasPlayedNow";
}
