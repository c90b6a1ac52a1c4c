using System;

/// <summary>
/// Tells the run's level that a screen which shows the lobby is about to open over the map.
/// </summary>
public static class OpenScreen
{
	public static event Action OnStoreWillOpenAfterMap;
}
