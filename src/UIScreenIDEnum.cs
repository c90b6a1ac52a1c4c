/// <summary>
/// Screens of the older GUI.
/// </summary>
public enum UIScreenIDEnum
{
	None,
	Map,
	Store,
	PauseMenu,
	GameOver,
	GiftReward,
}
