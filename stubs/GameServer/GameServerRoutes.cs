// Stand-in for the game's server: the answers of its routes, worked out from the client's parsing
// (LLParseManagerOURS, LLparseMessageManager, LLParseFriendManager, MapBannerInteract), kept in memory.
// Every answer is {"code": ..., "msg": ..., "data": ...}; numbers are kept as the strings the client sent.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	/// <summary>
	/// Keeps players, inboxes, claimed awards, reset requests and questionnaire answers only in
	/// memory, so all of it is lost when the process ends. Answer serves the banner file without
	/// taking the lock and every /game/ route under one lock. Route chooses the route by the path
	/// after /game/ and creates an empty user record the first time any userId appears. Each result
	/// is wrapped in code, msg and data, and an unknown route gives null, which the server turns
	/// into a 404.
	/// </summary>
	public class GameServerRoutes
	{
		private const int PageSize = 20;

		private readonly object gate = new object();
		private readonly Dictionary<string, JObject> users = new Dictionary<string, JObject>();
		private readonly Dictionary<string, string> platformUsers = new Dictionary<string, string>();
		private readonly Dictionary<string, List<JObject>> inboxes = new Dictionary<string, List<JObject>>();
		private readonly HashSet<string> resetRequests = new HashSet<string>();
		private readonly HashSet<string> claimed = new HashSet<string>();
		private readonly Dictionary<string, string> answeredSort = new Dictionary<string, string>();
		private int lastFile;

		private readonly List<Dictionary<string, string>> feedback = new List<Dictionary<string, string>>();
		private readonly List<Dictionary<string, string>> answers = new List<Dictionary<string, string>>();

		/// <summary>The announcement getNotice gives.</summary>
		private readonly Dictionary<string, string> notice = new Dictionary<string, string>
		{
			{ "title", "Welcome" },
			{ "content", "New levels and heroes are waiting on the map." },
			{ "startTime", "1467967445" },
			{ "endTime", "4102444800" },
			{ "buttonName", "OK" },
			{ "frequency", "2" },
		};

		private const string QuestionnaireId = "1";

		private readonly JArray questionnaire = JArray.Parse(@"[
			{ 'qid': '1', 'name': 'How do you like the game?', 'essential': '1', 'type': '0',
			  'question': [ { 'qtype': '0', 'name': 'Very much' }, { 'qtype': '0', 'name': 'It is fine' }, { 'qtype': '0', 'name': 'Not much' } ] },
			{ 'qid': '2', 'name': 'What do you play most?', 'essential': '0', 'type': '1',
			  'question': [ { 'qtype': '0', 'name': 'Map levels' }, { 'qtype': '0', 'name': 'Endless runs' }, { 'qtype': '1', 'name': 'Other' } ] },
			{ 'qid': '3', 'name': 'Anything else to tell us?', 'essential': '0', 'type': '2', 'question': [] }
		]");

		/// <summary>The banner file: store links by device word and kind.</summary>
		private readonly Dictionary<string, string> banner = new Dictionary<string, string>
		{
			{ "phone_default", "https://apps.example/runner/phone" },
			{ "pad_default", "https://apps.example/runner/pad" },
		};

		/// <summary>
		/// The players the server already knows (the friends' accounts, or the player's own from another device), from the
		/// JSON of env GAME_SERVER_SEED: {"userId": {"fbId": "...", "topScore": "500", "availableNode": "3", ...}}; "dayAward"
		/// is the day (yyyyMMdd) that user last claimed the day's award.
		/// </summary>
		public void Seed(string json)
		{
			foreach (JProperty user in JObject.Parse(json).Properties())
			{
				users[user.Name] = (JObject)user.Value;
				if (user.Value["fbId"] != null)
				{
					platformUsers[(string)user.Value["fbId"]] = user.Name;
				}
			}
		}

		public string Answer(string path, Dictionary<string, string> form)
		{
			if (path.EndsWith("/runner-banner.txt"))
			{
				return JsonConvert.SerializeObject(banner);
			}
			if (!path.StartsWith("/game/"))
			{
				return null;
			}
			lock (gate)
			{
				JToken answer = Route(path.Substring(6), form);
				return answer != null ? answer.ToString(Formatting.None) : null;
			}
		}

		private JToken Route(string route, Dictionary<string, string> form)
		{
			string userId = Field(form, "userId");
			JObject user;
			switch (route)
			{
				case "login":
					string platformId = Field(form, "fbId");
					if (!platformUsers.TryGetValue(platformId, out userId))
					{
						platformUsers[platformId] = userId = Field(form, "userId");
					}
					user = User(userId);
					user["fbId"] = platformId;
					return user["topScore"] != null ? Result(200, "login succeeded", user) : Result(3001, "no data for this user yet");
				case "updateInfo":
					user = User(userId);
					foreach (var field in form.Where(f => f.Key != "userId"))
					{
						user[field.Key] = Value(field.Value);
					}
					return Result(200, "saved");
				case "userData":
					user = User(userId);
					return Result(200, "success", new JObject
					{
						{ "newAward", user["newAward"] ?? "0" },
						{ "dayAward", DayAwardTaken(userId) ? "1" : "0" },
					});
				case "updateDayAward":
					if (DayAwardTaken(userId))
					{
						return Result(201, "the award of today was received");
					}
					User(userId)["dayAward"] = DateTime.Now.ToString("yyyyMMdd");
					return Result(200, "success");
				case "updateNewAward":
					User(userId)["newAward"] = "1";
					return Result(200, "success");
				case "addMsg":
					feedback.Add(form);
					return Result(200, "thanks for your feedback");
				case "getMsgList":
					int page;
					int.TryParse(Field(form, "page"), out page);
					return Result(200, "success", new JObject { { "list", new JArray(Inbox(userId).Skip(Math.Max(0, page - 1) * PageSize).Take(PageSize)) } });
				case "updateMsg":
					// A message's award is received once, whether the server listed the message or the client made it
					// (the invite reward).
					string messageId = Field(form, "id");
					if (!claimed.Add(userId + "/" + messageId))
					{
						return Result(201, "already received");
					}
					foreach (JObject message in Inbox(userId).Where(m => (string)m["id"] == messageId))
					{
						message["award"] = "0";
					}
					return Result(200, "success");
				case "reseat":
					resetRequests.Add(userId);
					return Result(200, "reset requested");
				case "reseatAction":
					if (!resetRequests.Remove(userId))
					{
						return Result(3001, "no reset requested");
					}
					users.Remove(userId);
					return Result(200, "data reset");
				case "questionAct":
					return Result(200, "success", new JObject { { "sortId", QuestionnaireId } });
				case "questionList":
					return Result(200, "success", questionnaire);
				case "questionSubmit":
					string sortId;
					if (answeredSort.TryGetValue(userId, out sortId) && sortId == Field(form, "sortId"))
					{
						return Result(201, "already submitted");
					}
					answeredSort[userId] = Field(form, "sortId");
					answers.Add(form);
					return Result(200, "success");
				case "getNotice":
					return Result(200, "success", JObject.FromObject(notice));
				case "readFriendsList":
					return Result(200, "success", new JObject { { "list", FriendEntries(u => (string)u["fbId"] != userId) } });
				case "recommondFriends":
					int min = Number(Field(form, "minScore")), max = Number(Field(form, "maxScore"));
					return Result(200, "success", new JObject { { "list", FriendEntries(u => Number((string)u["topScore"]) >= min && Number((string)u["topScore"]) <= max, Number(Field(form, "num"))) } });
				case "recommondNodeFriends":
					return Result(200, "success", new JObject { { "list", FriendEntries(u => (string)u["availableNode"] == Field(form, "availableNode")) } });
				case "friendList":
					string[] ids = Field(form, "friendId").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
					return Result(200, "success", new JArray(ids.Where(id => platformUsers.ContainsKey(id) && users.ContainsKey(platformUsers[id]))
						.Select(id => users[platformUsers[id]]).Where(u => u["topScore"] != null)
						.Select(u => new JObject { { "fbId", u["fbId"] }, { "topScore", u["topScore"] }, { "availableNode", u["availableNode"] ?? "1" } })));
				case "upload":
					return Result(200, "success", new JObject { { "fileName", "head" + (++lastFile) + ".png" } });
			}
			return null;
		}

		private JArray FriendEntries(Func<JObject, bool> match, int count = int.MaxValue)
		{
			return new JArray(users.Where(u => u.Value["topScore"] != null && match(u.Value)).Take(count).Select(u => new JObject
			{
				{ "userId", u.Key },
				{ "nick", u.Value["nick"] ?? u.Key },
				{ "head", u.Value["head"] ?? string.Empty },
				{ "topScore", u.Value["topScore"] },
				{ "availableNode", u.Value["availableNode"] ?? "1" },
			}));
		}

		private bool DayAwardTaken(string userId)
		{
			return (string)User(userId)["dayAward"] == DateTime.Now.ToString("yyyyMMdd");
		}

		private JObject User(string userId)
		{
			JObject user;
			if (!users.TryGetValue(userId, out user))
			{
				users[userId] = user = new JObject();
			}
			return user;
		}

		private List<JObject> Inbox(string userId)
		{
			List<JObject> inbox;
			if (!inboxes.TryGetValue(userId, out inbox))
			{
				inboxes[userId] = inbox = new List<JObject>();
			}
			return inbox;
		}

		private static JObject Result(int code, string msg, JToken data = null)
		{
			return new JObject { { "code", code }, { "msg", msg }, { "data", data != null ? data.DeepClone() : new JObject() } };
		}

		/// <summary>A form value that is JSON (an object or array) is kept as JSON, any other as its text.</summary>
		private static JToken Value(string text)
		{
			string trimmed = text.TrimStart();
			if (trimmed.StartsWith("{") || trimmed.StartsWith("["))
			{
				try
				{
					return JToken.Parse(text);
				}
				catch (JsonException)
				{
				}
			}
			return text;
		}

		private static string Field(Dictionary<string, string> form, string key)
		{
			string value;
			return form.TryGetValue(key, out value) ? value : string.Empty;
		}

		private static int Number(string text)
		{
			int value;
			return int.TryParse(text, out value) ? value : 0;
		}
	}
}
