// Stand-in for the Unity engine (UnityEngine.Social, UnityEngine.SocialPlatforms): the Game Center sign-in service. Log-in succeeds as the local user
// that a setting names: env GAME_LOCAL_USER_ID, GAME_LOCAL_USER_NAME, GAME_LOCAL_USER_FRIENDS="id:name,id:name". Pictures are blank placeholders; scores are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public enum UserState { Online = 0, OnlineAndAway = 1, OnlineAndBusy = 2, Offline = 3, Playing = 4 }

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
		UserState state { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		void LoadFriends(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
		bool underage { get; }
	}

	public interface IScore
	{
		string leaderboardID { get; }
		long value { get; }
		string userID { get; }
	}

	internal class UserProfile : IUserProfile
	{
		public string userName { get; internal set; }
		public string id { get; internal set; }
		public bool isFriend { get; internal set; }
		public UserState state { get; internal set; }
		public Texture2D image { get; internal set; }
	}

	internal class LocalUser : UserProfile, ILocalUser
	{
		private IUserProfile[] m_Friends = new IUserProfile[0];

		public IUserProfile[] friends { get { return m_Friends; } }
		public bool authenticated { get; private set; }
		public bool underage { get { return false; } }

		public void Authenticate(Action<bool> callback)
		{
			id = Setting("GAME_LOCAL_USER_ID", "local-user");
			userName = Setting("GAME_LOCAL_USER_NAME", "Player");
			state = UserState.Online;
			image = new Texture2D(64, 64);
			authenticated = true;
			LoadFriends(null);
			if (callback != null) callback(true);
		}

		public void LoadFriends(Action<bool> callback)
		{
			var list = new List<IUserProfile>();
			if (authenticated)
				foreach (var entry in Setting("GAME_LOCAL_USER_FRIENDS", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					var parts = entry.Split(new[] { ':' }, 2);
					var fid = parts[0].Trim();
					list.Add(new UserProfile { id = fid, userName = parts.Length > 1 ? parts[1].Trim() : fid, isFriend = true, state = UserState.Offline, image = new Texture2D(64, 64) });
				}
			m_Friends = list.ToArray();
			if (callback != null) callback(authenticated);
		}

		private static string Setting(string name, string fallback)
		{
			var v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}
	}

	internal class Score : IScore
	{
		public string leaderboardID { get; internal set; }
		public long value { get; internal set; }
		public string userID { get; internal set; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private static LocalUser s_LocalUser;
		private static readonly List<IScore> s_Scores = new List<IScore>();

		public static ILocalUser localUser { get { if (s_LocalUser == null) s_LocalUser = new LocalUser(); return s_LocalUser; } }

		// A score counts only for a signed-in user; each report is kept.
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = localUser.authenticated;
			if (ok) lock (s_Scores) s_Scores.Add(new Score { leaderboardID = board, value = score, userID = localUser.id });
			if (callback != null) callback(ok);
		}

		public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			var l = new List<IScore>();
			lock (s_Scores) foreach (var s in s_Scores) if (s.leaderboardID == leaderboardID) l.Add(s);
			if (callback != null) callback(l.ToArray());
		}

		public static void ShowLeaderboardUI() { }
		public static void ShowAchievementsUI() { }
	}
}
