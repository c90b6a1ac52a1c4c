// Stand-in for the Facebook SDK (Facebook.Unity.FB): a sign-in service. Log-in succeeds as the local user the settings
// name (FacebookLocalUser), and as the SDK does, Init restores an earlier log-in's session until LogOut. Graph calls for
// "me", "me/friends" and "me/invitable_friends" (alone or in a batch) are answered from those settings; shares, app
// requests and app invites are answered as sent. Every answer comes on a later frame, as the SDK's do.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.Unity
{
	public static class FB
	{
		/// <summary>
		/// PlayerPrefs key holding the signed-in user id; a missing or empty value means no saved
		/// session, which Init checks by length.
		/// </summary>
		private const string SessionKey = "FacebookSDK.Session";

		/// <summary>
		/// One counter shared by posts and app requests, so their ids interleave: a share then a
		/// request give a postId ending _1 and request 2. It restarts at 0 each launch.
		/// </summary>
		private static int sent;

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			// IsInitialized is true at once, but the session is only restored when the queued
			// action runs, so IsLoggedIn stays false until then.
			IsInitialized = true;
			FacebookCallbacks.Enqueue(() =>
			{
				string userId = UnityEngine.PlayerPrefs.GetString(SessionKey);
				if (userId.Length > 0)
				{
					AccessToken.CurrentAccessToken = new AccessToken("local-session-" + userId, userId);
				}
				if (onInitComplete != null)
				{
					onInitComplete();
				}
			});
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			string userId = FacebookLocalUser.Id;
			// The token is built now, but it is made current and the id saved only inside the
			// queued action, so IsLoggedIn is still false when this call returns.
			var token = new AccessToken("local-session-" + userId, userId);
			var answer = new Dictionary<string, object>
			{
				{ "user_id", token.UserId },
				{ "access_token", token.TokenString },
				{ "granted_permissions", (permissions != null) ? string.Join(",", permissions) : string.Empty },
			};
			FacebookCallbacks.Enqueue(() =>
			{
				AccessToken.CurrentAccessToken = token;
				UnityEngine.PlayerPrefs.SetString(SessionKey, userId);
				if (callback != null)
				{
					callback(new FacebookResult(answer, null));
				}
			});
		}

		public static void LogOut()
		{
			// Takes effect at once, unlike log-in, and drops the saved id so a later Init restores
			// nothing.
			AccessToken.CurrentAccessToken = null;
			UnityEngine.PlayerPrefs.DeleteKey(SessionKey);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			object answer = null;
			string error = null;
			// The log-in check comes first, so a batch or an unknown query while logged out gets
			// this error, not its own.
			if (!IsLoggedIn)
			{
				error = "An active access token must be used to query information about the current user.";
			}
			else if (query.Trim('/').Length == 0 && formData != null && formData.ContainsKey("batch"))
			{
				// An empty path such as "/" with a batch form field is a batch; its answer is a
				// list of per-request results.
				answer = Batch(formData["batch"]);
			}
			else
			{
				answer = Graph(query);
				if (answer == null)
				{
					error = "Unsupported request: " + query;
				}
			}
			Answer(callback, new FacebookResult(answer, error));
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			// The arguments are not read; each share answers with a fresh postId.
			Answer(callback, Post());
		}

		public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			Answer(callback, Post());
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			// to is joined with commas, so ids a and b give "a,b"; the request id is the next
			// counter value.
			var answer = new Dictionary<string, object>
			{
				{ "request", (++sent).ToString() },
				{ "to", (to != null) ? string.Join(",", to) : string.Empty },
			};
			Answer(callback, new FacebookResult(answer, null));
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				Answer(callback, new FacebookResult(new Dictionary<string, object> { { "didComplete", true } }, null));
			}
		}

		private static FacebookResult Post()
		{
			return new FacebookResult(new Dictionary<string, object> { { "postId", FacebookLocalUser.Id + "_" + (++sent) } }, null);
		}

		private static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
		{
			// The result is built by the caller now and only its delivery waits; a null callback
			// still enqueues an empty action.
			FacebookCallbacks.Enqueue(() =>
			{
				if (callback != null)
				{
					callback(result);
				}
			});
		}

		/// <summary>
		/// The local user's profile and friends; every friend in the settings plays the game, so none is left to invite.
		/// </summary>
		private static Dictionary<string, object> Graph(string query)
		{
			// Drops the query string and outer slashes, so "/me?fields=name" resolves as "me"; any
			// other path answers null.
			string path = query.Split('?')[0].Trim('/');
			switch (path)
			{
			case "me":
				return FacebookLocalUser.Profile(FacebookLocalUser.Id, FacebookLocalUser.Name);
			case "me/friends":
				// summary.total_count always equals the number of entries in data.
				List<object> friends = FacebookLocalUser.Friends;
				return new Dictionary<string, object>
				{
					{ "data", friends },
					{ "summary", new Dictionary<string, object> { { "total_count", friends.Count } } },
				};
			case "me/invitable_friends":
				return new Dictionary<string, object> { { "data", new List<object>() } };
			default:
				return null;
			}
		}

		private static List<object> Batch(string batch)
		{
			var answers = new List<object>();
			foreach (JToken request in JArray.Parse(batch))
			{
				// Each entry's relative_url goes through Graph: a known path gives code 200 with
				// its answer as a JSON string, anything else code 400 with an error body, kept in
				// request order.
				Dictionary<string, object> body = Graph((string)request["relative_url"]);
				answers.Add(new Dictionary<string, object>
				{
					{ "code", (body != null) ? 200 : 400 },
					{ "body", JsonConvert.SerializeObject(body ?? new Dictionary<string, object> { { "error", "Unsupported request" } }) },
				});
			}
			return answers;
		}
	}
}
