/// <summary>
/// Where a currency flow logged through DlogManager happened.
/// </summary>
public enum DlogRoom
{
	Resurrect,
}
