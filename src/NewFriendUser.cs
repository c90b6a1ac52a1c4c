using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A player the game server lists as a friend or a recommendation: {userId, nick, head, topScore}.
/// </summary>
public class NewFriendUser
{
	public string UserId;
	public string FriendName;
	public string HeadUrl;
	public int TopScore;

	public NewFriendUser(Dictionary<string, object> data)
	{
		UserId = data["userId"].ToString();
		FriendName = data["nick"].ToString();
		HeadUrl = data["head"].ToString();
		int.TryParse(data["topScore"].ToString(), out TopScore);
	}

	/// <summary>
	/// The head picture when the server holds a link to one, else the default avatar.
	/// </summary>
	public void LoadAvatar(Action<Texture> callback)
	{
		if (HeadUrl.StartsWith("http"))
		{
			LLParseFriendManager.Instance.StartGetTexture(HeadUrl, texture => callback(texture));
		}
		else
		{
			callback(NewFriendManager.Instance.GetDefaultAvatar());
		}
	}
}
