/// <summary>
/// The run's states: menus and map, a run in progress, a paused run.
/// </summary>
public enum GameState
{
	Menu,
	IsRunning,
	IsPaused
}
