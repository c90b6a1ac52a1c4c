/// <summary>
/// Groups of debug messages.
/// </summary>
public enum DebugGroup
{
	All,
	Purchases,
	Social,
}
