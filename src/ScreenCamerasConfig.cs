/// <summary>
/// Which world cameras render behind a screen.
/// </summary>
[System.Serializable]
public class ScreenCamerasConfig
{
	public UIScreens screen;
	public bool showFxCamera;
	public bool showIngameCamera;
	public bool showResultCamera;
	public bool showMapCamera;
}
