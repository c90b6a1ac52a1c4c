using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result screen list of the friends' board around the player: the one above, the player and the
/// one below.
/// </summary>
public class GameOverFriendList : MonoBehaviour
{
	[SerializeField]
	private Text listText;

	public void IniteOverFriend()
	{
		var board = SingletonMonoBehaviour<LeaderboardManager>.Instance.FriendsScores;
		int playerIndex = board.IndexOf(SingletonMonoBehaviour<LeaderboardManager>.Instance.Player);

		StringBuilder text = new StringBuilder();
		for (int i = Mathf.Max(0, playerIndex - 1); i <= Mathf.Min(board.Count - 1, playerIndex + 1); i++)
		{
			text.AppendLine(string.Format("{0}. {1} {2}", i + 1, board[i].Name, board[i].TopScore));
		}

		gameObject.SetActive(board.Count > 1);
		listText.text = text.ToString();
	}
}
