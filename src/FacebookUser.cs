using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Facebook user: built from a Graph answer ("id", "name") or from a saved copy of itself (its own field
/// names). CurrentUser is the logged-in player.
/// </summary>
public class FacebookUser
{
	public static FacebookUser CurrentUser { get; private set; }

	public string userID;
	public string userName;
	public string profilePhotoURL;
	/// <summary>The gate whose unlock the invite was sent for; -1 for none.</summary>
	public int zoneUnlockGateID = -1;

	public FacebookUser(Dictionary<string, object> data, bool saved)
	{
		if (saved)
		{
			userID = Text(data, "userID");
			userName = Text(data, "userName");
			profilePhotoURL = Text(data, "profilePhotoURL");
			object gate;
			if (data.TryGetValue("zoneUnlockGateID", out gate) && gate != null)
			{
				zoneUnlockGateID = Convert.ToInt32(gate);
			}
		}
		else
		{
			userID = Text(data, "id");
			userName = Text(data, "name");
			profilePhotoURL = FacebookManager.ProfilePhotoURLForUser(userID);
		}
	}

	public static void SetCurrentUser(FacebookUser user)
	{
		CurrentUser = user;
	}

	public void LoadProfilePhoto(Action<Texture2D> callback)
	{
		TextureCache.LoadTextureAsync(profilePhotoURL, TextureDataSource.WWW, TextureFormat.RGB24, false, texture => callback(texture));
	}

	public void Invite(Facebook.FacebookOnCompleteDelegate sended)
	{
		FacebookManager.InviteToApp(this, sended);
	}

	private static string Text(Dictionary<string, object> data, string key)
	{
		object value;
		return data.TryGetValue(key, out value) && value != null ? value.ToString() : string.Empty;
	}
}
