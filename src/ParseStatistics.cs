// Plain stand-in for the statistics kept on the Parse backend: saves are recorded in memory (Events), nothing is
// sent or printed; no backend loads prefs, so its two events are not raised here.
using System;
using System.Collections.Generic;

public static class ParseStatistics
{
	public static event Action OnParsePrefsLoaded;
	public static event Action OnLoginSucceedAfterFetch;

	public static readonly List<string> Events = new List<string>();

	public static void SaveAsync(bool immediately = false)
	{
		Events.Add(immediately ? "save now" : "save");
	}
}
