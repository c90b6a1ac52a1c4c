/// <summary>
/// The languages of the texts table; the value is the language index the game server gets.
/// </summary>
public enum LanguageType
{
	English = 0,
	Chinese = 1,
}
