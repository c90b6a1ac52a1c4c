using System;

/// <summary>
/// Opens the challenge screen for a friend from a leaderboard.
/// </summary>
public static class GUIChallengeScreenControl
{
	public static event Action OnChallengeScreenWillOpen;

	/// <summary>
	/// From the results the challenge screen opens over them, so going back returns to the results.
	/// </summary>
	public static void ShowScreenWithUser(LeaderboardUser user, bool isFromGameOver)
	{
		if (OnChallengeScreenWillOpen != null)
		{
			OnChallengeScreenWillOpen();
		}

		var challengeScreen = (SendChallengeUI)UIManager.Get(UIScreens.SendChallengeUI);
		challengeScreen.Open(!isFromGameOver);
		challengeScreen.ShowChallengeScreen(user);
	}
}
