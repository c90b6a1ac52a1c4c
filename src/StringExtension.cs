using System.Globalization;

public static class StringExtension
{
	/// <summary>
	/// The number without trailing zeros, e.g. 10 gives "10" and 2.5 gives "2.5".
	/// </summary>
	public static string FloatToString(this float value)
	{
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
