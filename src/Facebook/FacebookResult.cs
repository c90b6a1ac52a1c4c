// Stand-in for the Facebook SDK's result classes (LoginResult, GraphResult, ShareResult, AppRequestResult,
// AppInviteResult): one result over the answer's dictionary (or list, for a Graph batch), implementing the first
// commit's result interfaces.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
	/// <summary>
	/// A dictionary answer fills ResultDictionary and a list answer from a Graph batch fills
	/// ResultList; the as-casts leave the other one null.
	/// </summary>
	internal class FacebookResult : ILoginResult, IGraphResult, IShareResult, IAppRequestResult, IAppInviteResult
	{
		private readonly Dictionary<string, object> dictionary;

		internal FacebookResult(object answer, string error)
		{
			Error = error;
			dictionary = answer as Dictionary<string, object>;
			ResultList = answer as List<object>;
			// When error is set, RawResult is the JSON of a single "error" entry and the answer
			// itself is not serialized.
			RawResult = JsonConvert.SerializeObject((error != null) ? new Dictionary<string, object> { { "error", error } } : answer);
		}

		public string Error { get; private set; }

		public IDictionary<string, object> ResultDictionary
		{
			get { return dictionary; }
		}

		public string RawResult { get; private set; }

		public bool Cancelled
		{
			get { return false; }
		}

		public AccessToken AccessToken
		{
			get { return AccessToken.CurrentAccessToken; }
		}

		public IList<object> ResultList { get; private set; }

		public Texture2D Texture
		{
			get { return null; }
		}

		public string PostId
		{
			get { return Value("postId"); }
		}

		public string RequestID
		{
			get { return Value("request"); }
		}

		public IEnumerable<string> To
		{
			get
			{
				string to = Value("to");
				// A missing or empty "to" value gives an empty sequence; "a,b" gives "a" and "b",
				// untrimmed.
				return string.IsNullOrEmpty(to) ? new string[0] : to.Split(',');
			}
		}

		private string Value(string key)
		{
			object value;
			// Returns null when the answer was a list, when the key is absent, or when its value
			// is null.
			return (dictionary != null && dictionary.TryGetValue(key, out value) && value != null) ? value.ToString() : null;
		}
	}
}
