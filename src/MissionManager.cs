/*
 * Node missions and achievements load lazily from the JSON resource on the first read of Nodes,
 * MissionsForNodes or in Awake. LogEvent sends each event to three places: the mission of the
 * profile's current node, the active challenge's mission and every achievement. A run starts
 * through Actor.InitRunEvent and is closed by CheckMisisonFailed. UpdateMissionsProgress then
 * reloads the stars from the map data and fires OnMissionUIEvent for the UI.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Holds the mission of every map node (loaded from Resources/Missions/NodeMissions) and the
/// achievements, counts mission events into them and keeps the stars each node has earned.
/// </summary>
public class MissionManager : SingletonMonoBehaviour<MissionManager>
{
	public const int STARS_PER_NODE = 3;

	private const string MISSIONS_PATH = "Missions/NodeMissions";

	public event Action OnMissionUIEvent;

	/// <summary>
	/// The array starts empty so that loops over it do nothing before loading. LoadMissions then
	/// replaces it with the achievements from the resource.
	/// </summary>
	public Achievement[] achievements = new Achievement[0];

	private Mission[] nodes;
	private Dictionary<int, Mission> missionsForNodes = new Dictionary<int, Mission>();

	public Mission[] Nodes
	{
		get
		{
			// The guard tests nodes, not the dictionary, because one LoadMissions call fills both.
			if (nodes == null)
			{
				LoadMissions();
			}
			return nodes;
		}
	}

	public Dictionary<int, Mission> MissionsForNodes
	{
		get
		{
			if (nodes == null)
			{
				LoadMissions();
			}
			return missionsForNodes;
		}
	}

	/// <summary>
	/// The mission of the node the player stands on.
	/// </summary>
	public Mission CurrentMission
	{
		get
		{
			Mission mission;
			// When the current node has no loaded mission, TryGetValue leaves mission null.
			// Callers check for that.
			MissionsForNodes.TryGetValue(SingletonMonoBehaviour<Profile>.Instance.CurrentNode, out mission);
			return mission;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		if (nodes == null)
		{
			LoadMissions();
		}
	}

	private void OnEnable()
	{
		Actor.InitRunEvent += Actor_InitRunEvent;
	}

	private void OnDisable()
	{
		Actor.InitRunEvent -= Actor_InitRunEvent;
	}

	public void OnLoad()
	{
		foreach (var mission in MissionsForNodes.Values)
		{
			mission.LoadProgress();
		}
		FireOnMissionUIEvent();
	}

	public Mission MissionByNodeIndex(int index)
	{
		// The index is zero-based, so index 0 gives node 1's mission. An index past the end
		// throws.
		return Nodes[index];
	}

	public int GetNodeCompletedStars(int nodeNumber)
	{
		return SingletonMonoBehaviour<Profile>.Instance.MapData.GetNodeCompletedStarsForNode(nodeNumber);
	}

	public void LogEvent(MissionEventType type, MissionEventKey key)
	{
		LogEvent(type, 1f, key);
	}

	public void LogEvent(MissionEventType type, float amount, MissionEventKey key)
	{
		Mission mission = CurrentMission;
		if (mission != null)
		{
			// A node mission saves stars the moment its progress crosses a target, not only at the
			// end of the run.
			mission.LogEvent(type, amount, key);
		}

		ChallengeManager challengeManager = SingletonMonoBehaviour<ChallengeManager>.InstanceIfExist;
		if (challengeManager != null && challengeManager.IsChallengeActivated)
		{
			challengeManager.ActiveChallenge.AttachedMission.LogEvent(type, amount, key);
		}

		foreach (var achievement in achievements)
		{
			achievement.LogEvent(type, amount, key);
		}
	}

	/// <summary>
	/// Ends the run's mission: stars beyond the node's best are saved; a run without stars leaves
	/// the node as it was.
	/// </summary>
	public void CheckMisisonFailed()
	{
		Mission mission = CurrentMission;
		if (mission == null)
		{
			return;
		}

		// The result is written only when the run's stars beat the saved ones. The failure is
		// logged only when the run earned no star.
		mission.SaveRunResult();
		if (!mission.CompletedInCurrentSesion)
		{
			DlogManager.DlogGameEvent(string.Format("MissionFailed-{0}", mission.NodeNumber));
		}
	}

	/// <summary>
	/// Reloads every node's stars, opens the next node on the shown map once the current one has a
	/// star, and pays the rewards of achievements earned since the last time.
	/// </summary>
	public void UpdateMissionsProgress()
	{
		foreach (var mission in MissionsForNodes.Values)
		{
			// Reloading comes first, so every mission's saved stars match the map data before the
			// unlock check and the UI event.
			mission.LoadProgress();
		}

		Profile profile = SingletonMonoBehaviour<Profile>.Instance;
		if (SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.IsMapActive && GetNodeCompletedStars(profile.CurrentNode) > 0)
		{
			profile.UnlockNextNode();
		}

		foreach (var achievement in achievements)
		{
			achievement.CollectReward();
		}

		FireOnMissionUIEvent();
	}

	public bool HasReward()
	{
		foreach (var achievement in achievements)
		{
			if (achievement.IsCompleted && !achievement.IsRewardCollected)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Counts the zones where the player has at least one star and no friend has more, and gives
	/// that count to the area achievements.
	/// </summary>
	public void RecheckTotalAreasKing()
	{
		List<GUIMapZoneController> zones = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ZoneControllers;
		List<User> friends = SingletonMonoBehaviour<LeaderboardManager>.Instance.FriendsScores;
		MapData mapData = SingletonMonoBehaviour<Profile>.Instance.MapData;
		Dictionary<int, int> nodeStars = mapData.NodeStars;

		int kingCount = 0;
		for (int z = 0; z < zones.Count; z++)
		{
			int playerStars = 0;
			foreach (var entry in zones[z].ZoneEntries)
			{
				// Every entry's stars are read through the same NodeStars dictionary, fetched once
				// before the loop.
				playerStars += mapData.GetNodeCompletedStarsForNode(entry.LevelNumber, nodeStars);
			}

			// For example, if the player has 4 stars and a friend has 5, the player is not king;
			// if the friend has 4, the tie leaves the player king; with 0 stars the player is
			// never king.
			bool isKing = playerStars > 0;
			foreach (var friend in friends)
			{
				if (friend.UserType != UserType.Player && friend.GetZoneStarsCount(z, true) > playerStars)
				{
					isKing = false;
					break;
				}
			}

			if (isKing)
			{
				kingCount++;
			}
		}

		foreach (var achievement in achievements)
		{
			// Progress only goes up. With progress 2, a count of 3 sets it to 3, but a count of 1
			// leaves it at 2.
			if (!achievement.IsCompleted && achievement.AttachedMission.IsMatch(MissionEventType.HighScore, MissionEventKey.Area) && kingCount > achievement.Progress)
			{
				achievement.Progress = kingCount;
			}
		}
	}

	private void Actor_InitRunEvent()
	{
		Mission mission = CurrentMission;
		if (mission != null)
		{
			mission.StartRun();
		}

		ChallengeManager challengeManager = SingletonMonoBehaviour<ChallengeManager>.InstanceIfExist;
		if (challengeManager != null && challengeManager.IsChallengeActivated)
		{
			challengeManager.ActiveChallenge.AttachedMission.StartRun();
		}
	}

	private void FireOnMissionUIEvent()
	{
		if (OnMissionUIEvent != null)
		{
			OnMissionUIEvent();
		}
	}

	private void LoadMissions()
	{
		// Clearing first keeps Add from throwing on duplicate keys if the missions are loaded
		// again.
		missionsForNodes.Clear();
		TextAsset asset = Resources.Load<TextAsset>(MISSIONS_PATH);
		JObject data = JObject.Parse(asset.text);

		JArray nodesData = (JArray)data["nodes"];
		nodes = new Mission[nodesData.Count];
		for (int i = 0; i < nodes.Length; i++)
		{
			JToken node = nodesData[i];
			// Node numbers start at 1 and match the dictionary keys. Achievements get 0, so their
			// Progress setter never writes node stars.
			nodes[i] = CreateMission(i + 1, node, node["targets"].ToObject<List<float>>());
			missionsForNodes.Add(i + 1, nodes[i]);
		}

		JArray achievementsData = (JArray)data["achievements"];
		achievements = new Achievement[achievementsData.Count];
		for (int i = 0; i < achievements.Length; i++)
		{
			JToken item = achievementsData[i];
			// An achievement has one target, so its mission has one star to earn.
			Mission mission = CreateMission(0, item, new List<float> { (float)item["target"] });
			achievements[i] = new Achievement((string)item["id"], mission, (int)item["reward"],
				ParseEnum((string)item["currency"], CurrencyManager.Currency.Coins));
		}
	}

	private static Mission CreateMission(int nodeNumber, JToken item, List<float> targets)
	{
		// A missing type, key or powerup falls back to Collect, None or None, and a missing
		// skipPrice becomes 0.
		return new Mission(nodeNumber,
			ParseEnum((string)item["type"], MissionEventType.Collect),
			ParseEnum((string)item["key"], MissionEventKey.None),
			(string)item["description"],
			targets,
			ParseEnum((string)item["powerup"], AbilityType.None),
			item["skipPrice"] != null ? (int)item["skipPrice"] : 0);
	}

	private static T ParseEnum<T>(string value, T defaultValue) where T : struct
	{
		T result;
		// A null or unparseable string gives the default. Enum.TryParse also accepts numeric
		// strings.
		return value != null && Enum.TryParse(value, out result) ? result : defaultValue;
	}
}
