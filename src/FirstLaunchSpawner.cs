using System;

/// <summary>
/// Start and end of the first-launch flow, for the run parts that change with it.
/// </summary>
public static class FirstLaunchSpawner
{
	public static event Action OnFirstLaunchStart;
	public static event Action OnFirstLaunchDone;

	public static bool IsFirstLaunchFlowCompleted
	{
		get { return SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState >= FirstLaunchStates.MissionComplete; }
	}

	public static void StartFirstLaunch()
	{
		if (OnFirstLaunchStart != null)
		{
			OnFirstLaunchStart();
		}
	}

	public static void FinishFirstLaunch()
	{
		if (OnFirstLaunchDone != null)
		{
			OnFirstLaunchDone();
		}
	}
}
