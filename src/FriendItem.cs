using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of a friends list: its rank and the player shown by PlayerData, or the Facebook log-in row.
/// </summary>
public class FriendItem : MonoBehaviour
{
	[SerializeField]
	private Text rankText;
	[SerializeField]
	private PlayerData playerData;
	[SerializeField]
	private GameObject facebookLogin;

	public void SetFriendItem(string rank, PlayerInfo info)
	{
		bool isLogin = info.currentType == PlayerTpye.FBLogin;
		facebookLogin.SetActive(isLogin);
		rankText.text = isLogin ? string.Empty : rank;
		playerData.Player = info;
		playerData.gameObject.SetActive(!isLogin);
	}

	public void IniteFriendItem(string rank, User user, bool showLogin)
	{
		SetFriendItem(rank, new PlayerInfo { PlayerUser = user });
		facebookLogin.SetActive(showLogin);
	}

	public void HideFacebookLogin()
	{
		facebookLogin.SetActive(false);
	}
}
