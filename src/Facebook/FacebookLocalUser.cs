// Stand-in for the Facebook sign-in service: the local user that log-in signs in as, from the settings
// GAME_LOCAL_USER_ID, GAME_LOCAL_USER_NAME and GAME_LOCAL_USER_FRIENDS ("id:name,id:name"), the same ones the Game
// Center stand-in reads. Defaults: "local-user", "Player", no friends.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	internal static class FacebookLocalUser
	{
		internal static string Id
		{
			get { return Setting("GAME_LOCAL_USER_ID", "local-user"); }
		}

		internal static string Name
		{
			get { return Setting("GAME_LOCAL_USER_NAME", "Player"); }
		}

		internal static List<object> Friends
		{
			get
			{
				var friends = new List<object>();
				foreach (string entry in Setting("GAME_LOCAL_USER_FRIENDS", string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					int colon = entry.IndexOf(':');
					string id = (colon < 0) ? entry.Trim() : entry.Substring(0, colon).Trim();
					string name = (colon < 0) ? id : entry.Substring(colon + 1).Trim();
					friends.Add(Profile(id, name));
				}
				return friends;
			}
		}

		internal static Dictionary<string, object> Profile(string id, string name)
		{
			return new Dictionary<string, object> { { "id", id }, { "name", name } };
		}

		private static string Setting(string name, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}
	}
}
