/// <summary>
/// The first-launch tutorial of the older GUI.
/// </summary>
public static class GUIFirstLaunchControl
{
	/// <summary>
	/// The tutorial's run session is over: the first launch is complete.
	/// </summary>
	public static void SessionTutorialComplete()
	{
		SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState = FirstLaunchStates.FullyComplete;
	}
}
