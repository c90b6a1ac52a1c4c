using UnityEngine;

/// <summary>
/// The player's Game Center account: signs in through Social and reports the top score to its leaderboard.
/// </summary>
public class GameCenterManager : SingletonMonoBehaviour<GameCenterManager>
{
	private const string LEADERBOARD_ID = "TopScore";

	public bool GameCenterSuccess { get; private set; }

	public void CheckGameCenterUserState()
	{
		if (Social.localUser.authenticated)
		{
			GameCenterSuccess = true;
			return;
		}
		Social.localUser.Authenticate(success => GameCenterSuccess = success);
	}

	public void ReportLeaderboardScore(int score)
	{
		if (GameCenterSuccess)
		{
			Social.ReportScore(score, LEADERBOARD_ID, success =>
			{
				if (!success)
				{
					Debug.LogWarning("GameCenterManager: the score was not reported");
				}
			});
		}
	}
}
