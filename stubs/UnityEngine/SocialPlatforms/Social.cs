// Stand-in for the Unity engine (UnityEngine.Social, UnityEngine.SocialPlatforms): the Game Center sign-in service. Log-in succeeds as the local user
// that a setting names: env GAME_LOCAL_USER_ID, GAME_LOCAL_USER_NAME, GAME_LOCAL_USER_FRIENDS="id:name,id:name". Pictures are blank placeholders; a score report succeeds for a signed-in user.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
	}

	internal class UserProfile : IUserProfile
	{
		public string userName { get; internal set; }
		public string id { get; internal set; }
		public Texture2D image { get; internal set; }
	}

	internal class LocalUser : UserProfile, ILocalUser
	{
		private IUserProfile[] m_Friends = new IUserProfile[0];

		public IUserProfile[] friends { get { return m_Friends; } }
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			id = Setting("GAME_LOCAL_USER_ID", "local-user");
			userName = Setting("GAME_LOCAL_USER_NAME", "Player");
			image = new Texture2D(64, 64);
			authenticated = true;
			LoadFriends();
			if (callback != null) callback(true);
		}

		private void LoadFriends()
		{
			var list = new List<IUserProfile>();
			foreach (var entry in Setting("GAME_LOCAL_USER_FRIENDS", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				var parts = entry.Split(new[] { ':' }, 2);
				var fid = parts[0].Trim();
				list.Add(new UserProfile { id = fid, userName = parts.Length > 1 ? parts[1].Trim() : fid, image = new Texture2D(64, 64) });
			}
			m_Friends = list.ToArray();
		}

		private static string Setting(string name, string fallback)
		{
			var v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private static LocalUser s_LocalUser;

		public static ILocalUser localUser { get { if (s_LocalUser == null) s_LocalUser = new LocalUser(); return s_LocalUser; } }

		// A score counts only for a signed-in user.
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (callback != null) callback(localUser.authenticated);
		}
	}
}
