/// <summary>
/// Start-up settings from the game config table: what a new player starts with, and the switches that
/// open every map node or count the tutorial as done.
/// </summary>
public static class GameSettings
{
	private const string DEFAULT_COINS_KEY = "default.coins";
	private const string DEFAULT_GEMS_KEY = "default.gems";
	private const string ALL_NODES_OPENED_KEY = "all.nodes.opened";
	private const string TUTORIAL_COMPLETED_KEY = "tutorial.completed";

	public static int DefaultCoinsAmount
	{
		get { return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.GAME_CONFIG_RES_KEY, DEFAULT_COINS_KEY, 0); }
	}

	public static int DefaultGemsAmount
	{
		get { return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.GAME_CONFIG_RES_KEY, DEFAULT_GEMS_KEY, 0); }
	}

	public static bool IsAllNodesOnMapOpened
	{
		get { return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.GAME_CONFIG_RES_KEY, ALL_NODES_OPENED_KEY, false); }
	}

	public static bool IsTutorialCompleted
	{
		get { return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.GAME_CONFIG_RES_KEY, TUTORIAL_COMPLETED_KEY, false); }
	}
}
