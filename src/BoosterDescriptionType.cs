/// <summary>
/// Kind of booster description to build; only the current-level kind exists.
/// </summary>
public enum BoosterDescriptionType
{
	CurrentLevel
}
