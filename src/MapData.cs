/*
 * Keeps the player's map progress in CustomPlayerPrefs and applies it to the map GUI. Current and
 * available node and zone are cached in fields and written only when they change; node scores and
 * stars are JSON dictionaries keyed by node number, and reward collection is a JSON list of flags.
 * LoadMapData resets the level entries and reads the saved values, and UpdateMapProgress then
 * opens gates, roads, nodes and rewards before snapping the camera to the current node.
 * previousAvailibleNode records whether a new node became available since the last update.
 */
using MiniJSON;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MapData
{
	private const int MAX_ZONE = 5;

	private const string CURRENT_NODE_KEY = "NodeKey";
	private const string CURRENT_ZONE_KEY = "ZoneKey";

	private const string AVAILABLE_NODE_KEY = "AvailableNodeKey";
	private const string AVAILABLE_ZONE_KEY = "AvailableZoneKey";

	private const string COLLECTED_REWARDS = "RewardsCollected";
	private const string NODE_STARS = "NodeKeys";
	private const string INVITED_FRIENDS = "InvitedFriends";
	private const string NODES_SCORES = "NodesScores";

	private int currentZone;
	private int currentNode;

	private int availableNode;
	private int availableZone;

	private int previousAvailibleNode;

	private GUIMapLevelsControllerNew cachedMapController;

	public static int MAX_NODE = 53;
	private GUIMapLevelsControllerNew CachedMapController
	{
		get
		{
			if (cachedMapController == null)
			{
				cachedMapController = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance;
			}
			return cachedMapController;
		}
	}

	#region Properties

	public int CurrentZone
	{
		get
		{
			return currentZone;
		}
		set
		{
			if (currentZone != value)
			{
				currentZone = value;

				CustomPlayerPrefs.SetInt(CURRENT_ZONE_KEY, currentZone, true);
			}
		}
	}

	public int CurrentNode
	{
		get
		{
			return currentNode;
		}
		set
		{
			if (currentNode != value)
			{
				currentNode = value;

				CustomPlayerPrefs.SetInt(CURRENT_NODE_KEY, currentNode, true);
			}
		}
	}

	public int AvailableNode
	{
		get
		{
			return availableNode;
		}
		// The previous value is recorded on every set, even an unchanged one: with 4 available,
		// setting 5 makes IsNewNodeOpened true, and setting 5 again makes it false.
		set
		{
			previousAvailibleNode = availableNode;
			availableNode = value;

			if (availableNode != previousAvailibleNode)
			{
				CustomPlayerPrefs.SetInt(AVAILABLE_NODE_KEY, availableNode, true);
			}
		}
	}

	public int AvailableZone
	{
		get
		{
			return availableZone;
		}
		set
		{
			if (availableZone != value)
			{
				availableZone = value;

				CustomPlayerPrefs.SetInt(AVAILABLE_ZONE_KEY, availableZone, true);
			}
		}
	}

	public bool IsNewNodeOpened
	{
		get { return previousAvailibleNode != AvailableNode && !GameSettings.IsAllNodesOnMapOpened; }
	}

	public int UnlockedRoadShowedOnNode { get; set; }

	public string CollectedRewards
	{
		get
		{
			return CustomPlayerPrefs.GetString(COLLECTED_REWARDS);
		}
		set
		{
			CustomPlayerPrefs.SetString(COLLECTED_REWARDS, value, true);
		}
	}

	/// <summary>
	/// Each read parses a new dictionary, so changes to it are lost unless saved. With nothing
	/// stored it creates keys 1..Nodes.Length at 0 and saves them, for example {1:0, 2:0, 3:0} for
	/// three nodes.
	/// </summary>
	public Dictionary<int,int> NodesScores
	{
		get
		{
			string serializedNodesInfo = CustomPlayerPrefs.GetString(NODES_SCORES);

			if (!serializedNodesInfo.Equals(string.Empty))
			{
				return Json.Deserialize<Dictionary<int, int>>(serializedNodesInfo);
			}
			else
			{
				Dictionary<int, int> tempScores = new Dictionary<int, int>();

				for (int i = 0; i < SingletonMonoBehaviour<MissionManager>.Instance.Nodes.Length; i++)
				{
					tempScores.Add(i+1, 0);
				}

				SavaNodesScores(MiniJSON.Json.Serialize(tempScores));

				return tempScores;
			}
		}
	}
	public int GlobalScore
	{
		get 
		{ 
			int sum = 0;
			
			foreach (KeyValuePair<int,int> foreachKeyPair in NodesScores)
			{
				sum += foreachKeyPair.Value; 
			}

			return sum;
		}
	}

	public int TotalNodeStarsCount
	{
		get
		{
			int count = 0;

			foreach (var foreachNode in NodeStars.Values)
			{
				count += foreachNode;
			}

			return count;
		}
	}

	public Dictionary<int, int> NodeStars
	{
		get
		{
			string serializedNodeStars = CustomPlayerPrefs.GetString(NODE_STARS);

			// Unlike NodesScores, an empty store yields an empty dictionary without saving; absent
			// nodes count as zero stars.
			if (!serializedNodeStars.Equals(string.Empty))
				return Json.Deserialize<Dictionary<int, int>>(serializedNodeStars);
			else
				return new Dictionary<int, int>();
		}
	}
	#endregion

	#region Public methods

	public void SavaNodesScores(string serialized)
	{
		CustomPlayerPrefs.SetString(NODES_SCORES, serialized, true);
	}
	public int GetScoreForNode(int node)
	{
		if (NodesScores.ContainsKey(node))
		{
			return NodesScores[node];
		}
		CustomDebug.LogError("Wrong node number - " + node);
		return 0;
	}
	
	/// <summary>
	/// Only updates nodes already in the stored dictionary; other numbers are ignored. The overload
	/// below replaces the whole dictionary instead.
	/// </summary>
	public void SetScoreForNode(int node, int score)
	{
		Dictionary<int,int> scores = NodesScores;
		
		if (scores.ContainsKey(node))
		{
			scores[node] = score;
			
			SavaNodesScores(Json.Serialize(scores));
		}
	}

    public void SetScoreForNode(Dictionary<int, int> scores)
    {
        string serializedScores = MiniJSON.Json.Serialize(scores);

        SavaNodesScores(serializedScores);
    }

	/// <summary>
	/// Reset runs first so no level entry keeps visuals from earlier state; saved values default to
	/// node and zone 1.
	/// </summary>
	public void LoadMapData()
	{
		Reset();
		CurrentNode = CustomPlayerPrefs.GetInt(CURRENT_NODE_KEY, 1);
		CurrentZone = CustomPlayerPrefs.GetInt(CURRENT_ZONE_KEY, 1);

		if (GameSettings.IsAllNodesOnMapOpened)
		{
			AvailableNode = MAX_NODE;
			AvailableZone = MAX_ZONE;
		}
		else
		{
			AvailableNode = CustomPlayerPrefs.GetInt(AVAILABLE_NODE_KEY, 1);
			AvailableZone = CustomPlayerPrefs.GetInt(AVAILABLE_ZONE_KEY, 1);

			// Syncing the previous value means a plain load never counts as a newly opened node.
			previousAvailibleNode = AvailableNode;
		}
	}

	public void SetNodeCompletedStarsForNodeNumber(int nodeStar, int nodeNumber)
	{
		Dictionary<int, int> tempNodeStars = NodeStars;
		tempNodeStars[nodeNumber] = nodeStar;

		string serializedNodeStars = Json.Serialize(tempNodeStars);
		
		SaveNodeStars(serializedNodeStars);
	}

	public void SetNetNodeCompletedStarsForNodeNumber(Dictionary<int, int> tempNodeStars)
	{
		string serializedNodeStars = Json.Serialize(tempNodeStars);
		SaveNodeStars(serializedNodeStars);
	}

	public void SaveNodeStars( string serializedNodeStars)
	{
		CustomPlayerPrefs.SetString(NODE_STARS, serializedNodeStars, true);
	}

	/// <summary>
	/// A caller looping over nodes can pass an already parsed dictionary to skip reparsing the
	/// stored JSON.
	/// </summary>
	public int GetNodeCompletedStarsForNode(int nodeNumber, Dictionary<int, int> nodesStars = null)
	{
		Dictionary<int, int> tempNodeStars = nodesStars == null ? NodeStars : nodesStars;

		if (tempNodeStars.ContainsKey(nodeNumber))
			return tempNodeStars[nodeNumber];

		return 0;
	}

	public void SaveRewardCollectedInfo(List<bool> rewardsCollected)
	{
		string serializedRewardCollectedInfo = Json.Serialize(rewardsCollected);
		
		CustomPlayerPrefs.SetString(COLLECTED_REWARDS, serializedRewardCollectedInfo, true);
	}

	/// <summary>
	/// With nothing stored, returns rewardsCount false flags; a stored list is padded but never
	/// shortened, so 3 saved flags and a count of 5 give the 3 saved plus 2 false.
	/// </summary>
	public List<bool> LoadRewardCollectedInfo(int rewardsCount)
	{
		string serializedRewardCollectedInfo = CustomPlayerPrefs.GetString(COLLECTED_REWARDS);
		
		if (serializedRewardCollectedInfo != string.Empty)
		{
			List<bool> rewardsCollected = Json.Deserialize<List<bool>>(serializedRewardCollectedInfo);
			
			if (rewardsCount > rewardsCollected.Count)//Add rewardData
			{
				int addRepeat = rewardsCount - rewardsCollected.Count;
				
				while (addRepeat-- > 0)
				{			//that we doesn't have
					rewardsCollected.Add(false);	//because we can create new rewards 
				}								//in future versions of game
			}
			
			return rewardsCollected;
		}

		List<bool> results = new List<bool>(rewardsCount);

		while (rewardsCount-- > 0) 
		{
			results.Add(false);
		}

		return results;
	}
	#endregion

	/// <summary>
	/// Marks the current available node as already handled, so the next UpdateMapProgress does not
	/// treat it as newly unlocked.
	/// </summary>
	public void SetNodesRoadsUpdated()
	{
		previousAvailibleNode = AvailableNode;
	}

	public void UpdateMapProgress()
	{
		if (!CachedMapController.IsMapActive)
			return;

		var data = SingletonMonoBehaviour<MissionManager>.Instance.MissionsForNodes;
		foreach (var foreachItem in data)
		{
			foreachItem.Value.LoadProgress();
		}

		List<GUIMapZoneController> zones = CachedMapController.ZoneControllers;

		for (int i = 0; i < zones.Count; i++)
		{
			if (zones[i].CurrentZone < AvailableZone)
			{
				zones[i].OpenGateAfterDataLoaded();
			}
		}
		
		List<GUILevelEntryNew> levels = CachedMapController.LevelEntries;
		List<bool> rewardsCollected = CachedMapController.CollectedRewards;

		// The flag is read and then cleared by syncing, so a new unlock is acted on by one call
		// only.
		bool newUnlockedNodeFlag = !(previousAvailibleNode == AvailableNode);
		previousAvailibleNode = AvailableNode;

		for (int i = 0; i < levels.Count; i++)
		{			
			// Finishes the unlock road of the available node once its mission has at least one
			// star and UnlockedRoadShowedOnNode matches it, and reports its zone's gate as
			// reached.
			if (levels[i].LevelNumber == AvailableNode && 
			    SingletonMonoBehaviour<MissionManager>.Instance.MissionByNodeIndex(i).IsEarnAtLeastOneStar 
			    && AvailableNode == UnlockedRoadShowedOnNode)
			{
				levels[i].IsUnlockedRoadOpened = true;

				levels[i].RoadController.EndUnlockParams();
				CachedMapController.GateReached(CachedMapController.GetZoneWithType(levels[i].NodeType), true);
			}
			else if (levels[i].LevelNumber < AvailableNode - (newUnlockedNodeFlag ? 1 : 0) ||
				GameSettings.IsAllNodesOnMapOpened)
			{
				// Entries below AvailableNode open fully, one fewer right after a new unlock: with
				// AvailableNode 6 that is nodes below 6, or below 5 when newly unlocked; all-nodes
				// mode opens every entry.
				levels[i].IsUnlockedRoadOpened = true;
				
				levels[i].RoadController.EndUnlockParams();
				levels[i].IsRoadOpened = true;
				
				levels[i].RoadController.EndParams();
				
				levels[i].CreateNode();
				levels[i].UpdateKeys(GetNodeCompletedStarsForNode(i + 1));
			}
			else
			{
				levels[i].RoadController.StartUnlockParams();
				levels[i].RoadController.StartParams();				
			}
			
			// rewardsCollected is indexed per level entry, so it must hold at least levels.Count
			// flags.
			if (!rewardsCollected[i])
			{
				if (levels[i].LevelNumber <= AvailableNode - (newUnlockedNodeFlag ? 1 : 0))
				{
					// Uncollected rewards on reached nodes are shown except on the current node,
					// where the reward is hidden and the node plays the jump trigger.
					if (CurrentNode != levels[i].LevelNumber)
					{
						if (levels[i].RewardTransform != null)
						{
							levels[i].IsRewardShown = true;
						}
					}
					else
					{
						if (levels[i].RewardTransform != null)
						{
							levels[i].IsRewardShown = false;
						}
						
						levels[i].NodeAnimator.SetTrigger(CachedMapController.GetJumpOnNodeTrigger());
					}
				}
			}
			else
			{
				if (levels[i].LevelNumber <= AvailableNode - (newUnlockedNodeFlag ? 1 : 0))
				{
					levels[i].DeleteReward();
				}
			}
		}
		
		// Mathf.Max keeps a CurrentNode of 0 at entry 0; the move is immediate.
		CachedMapController.MapCameraControl.SetNextPosition(levels[Mathf.Max(0, CurrentNode - 1)].CachedTransform.localPosition.z, true);
	}

	/// <summary>
	/// Returns every level entry to its default state with keys, reward and node removed and its
	/// road closed.
	/// </summary>
	public void Reset()
	{
		List<GUILevelEntryNew> levels = CachedMapController.LevelEntries;
		
		for (int i = 0; i < levels.Count; i++)
		{
			levels[i].CurrentNodeState = NodeState.Default;
			levels[i].DeleteKeys();
			levels[i].DeleteReward();
			levels[i].DeleteNode();
			levels[i].IsRoadOpened = false;
			levels[i].RoadController.StartParams();
		}
	}
}
