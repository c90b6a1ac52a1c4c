/*
 * Controls one level node on the map. It builds the node's visual object for its state, lazily
 * makes a reward marker from parsed reward data, and attaches pooled neighbour-info and key
 * widgets. Clicks are reported through onLevelSelected. LevelNumber and NodeType are read when the
 * visual object is built, so they must be set before CurrentNodeState, CreateNode or
 * CreateAnimatedNodeWithType is called. Each created child is held in a field and released by its
 * matching Delete method, which clears the field so the lazy getters can build it again.
 */
using UnityEngine;

public class GUILevelEntryNew : MonoBehaviour {
	[SerializeField] GameObject levelButton;
	[SerializeField] InfoPosition infoSide;
	[SerializeField] NodeRotateParams nodeRotation;
	public System.Action<int> onLevelSelected;

	int levelNumber;
	int zoneLevelNumber;


	private Transform cachedTransform;
	public MapNodeInfoController NeighbourInfo
	{
		get { return neighbourInfo; }
	}
	const float TIME_COOF = 0.2f;
	public int ZoneLevelNumber { get; set; }
	public Animator NodeAnimator
	{
		get { return nodeAnimator; }
	}

	public InfoPosition InfoSide
	{
		get { return infoSide; }
	}

	public int LevelNumber
	{
		get { return levelNumber; }

		set
		{
			if (levelNumber != value)
				levelNumber = value;
		}
	}
    public int ZoneNumber { get; set; }

	/// <summary>
	/// Looks up the transform once and reuses it on later reads.
	/// </summary>
	public Transform CachedTransform
	{
		get
		{
			if(cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}

	private MapRoadController roadController;
	public MapRoadController RoadController
	{
		get
		{
			if (roadController == null)
			{
				roadController = GetComponent<MapRoadController>();
			}
			return roadController;
		}
	}

	public bool IsRoadOpened { get; set; }
    public bool IsUnlockedRoadOpened { get; set; }

    private NodeTypes nodeType;
	public NodeTypes NodeType
	{
		get { return nodeType; }
		set { nodeType = value; }
	}


	private readonly int BOUNCE_OPENED_NODE_HASH = Animator.StringToHash("unlockNode");
	private readonly int SCALE_REWARD_HASH = Animator.StringToHash("StartScale");
	private readonly int SCALE_REWARD_ON_NODE_OPEN_HASH = Animator.StringToHash("StartScaleNodeUnlock");

	private GameObject nodeObject;
	private Animator nodeAnimator;
	private MapNodeInfoController neighbourInfo;
	private MapNodeKeyController keysControl;
	private static readonly Vector3 keysPos = new Vector3(0f, 0.32f, -1.62f);
	private Transform reward;

	public MapNodeKeyController KeysControl
	{
		get { return keysControl; }
	}

	/// <summary>
	/// Reads as false while no reward marker exists. Setting it to true also fires the normal
	/// reward scale trigger.
	/// </summary>
	public bool IsRewardShown
	{
		get
		{
			if (RewardTransform != null)
			{
				return RewardTransform.gameObject.activeSelf;
			}
			return false;
		}
		set
		{
			if (value)
			{
				RewardTransform.gameObject.SetActive(true);
				PlayeRewardScaleAnimation(SCALE_REWARD_HASH);
			}
			else
			{
				RewardTransform.gameObject.SetActive(false);
			}
		}
	}

	NodeReward nodeReward;
	/// <summary>
	/// Built on first read from reward JSON looked up by this GameObject's name. If
	/// GenerateRewardForNode returns null for an unknown type, the field stays null and the lookup
	/// runs again on the next read.
	/// </summary>
	public NodeReward NodeReward
	{
		get
		{
			if(nodeReward == null)
			{
				CompleteNodeRewardData data = MapNodeRewardControl.GetRewardParamsFromJson(SingletonMonoBehaviour<TextParserManager>.Instance.GetNodeRewardsData (name));
				nodeReward = GenerateRewardForNode (data);
			}
			return nodeReward;
		}
	}

	public Transform RewardTransform
	{
		get
		{
			// The marker is made only while none exists and this level's reward is uncollected.
			// CollectedRewards is zero-based, so level 1 reads index 0 and LevelNumber must be at
			// least 1. Once the reward is collected, the getter returns whatever marker already
			// exists, or null.
			if(reward == null && !SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.CollectedRewards[LevelNumber - 1])
			{
				reward = ObjectPoolHelper.Clone (NodeReward.RewardObject, false).transform;
				reward.parent = CachedTransform;
				reward.localPosition = Vector3.zero;

				if (levelNumber == SingletonMonoBehaviour<Profile>.Instance.CurrentNode)
				{
					// The reward field is already set at this point, so this setter's call back
					// into RewardTransform takes the cached marker. The marker on the current node
					// therefore starts hidden.
					IsRewardShown = false;
				}
			}
			return reward;
		}
	}

	private NodeState currentNodeState;
	public NodeState CurrentNodeState
	{
		get
		{
			return currentNodeState;
		}
		set
		{
			// The object is rebuilt when the state changes or when no node object exists, so
			// setting the same state after DeleteNode builds it again.
			if(currentNodeState != value || nodeObject == null)
			{
				currentNodeState = value;
				DeleteNode();

				if(value == NodeState.Animated)
				{
					nodeObject = ObjectPoolHelper.Clone(SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.NodeAnimatedPrefabLinks.gameObject, false);

					nodeObject.GetComponent<MapNodeAnimatedChange>().UpdateMats(nodeType);
					// Only the Y angle is set: 90 for Horizontal and 0 otherwise.
					nodeObject.transform.eulerAngles = new Vector3 (0, nodeRotation == NodeRotateParams.Horizontal ? horizontal : vertical);
				}
				else
				{
					// The node counts as active up to AvailableNode, minus one while a new node is
					// flagged as opened. For example, with AvailableNode 10 and the flag set,
					// level 10 keeps the inactive look until it is opened with animation.
					var isActiveMapNode = levelNumber <= SingletonMonoBehaviour<Profile>.Instance.AvailableNode - (SingletonMonoBehaviour<Profile>.Instance.MapData.IsNewNodeOpened ? 1 : 0);
					// The second argument is true only for level 1.
					nodeObject = Instantiate(SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.GetNodeLinkByType(isActiveMapNode, levelNumber == 1));
					nodeAnimator = nodeObject.GetComponent<Animator>();

					if(isActiveMapNode)
					{
						nodeObject.GetComponent<NodeNumber>().Number.text = LevelNumber.ToString();
					}
					else
					{
						nodeObject.GetComponent<MapNodeAnimatedChange>().UpdateMats(nodeType);
					}

					var nodeRotateControl = nodeObject.GetComponent<NodeRotate>();

					if(nodeRotateControl != null)
					{
						nodeRotateControl.Rotate(nodeRotation);
					}
				}

				// Either kind of node object sits at this entry's origin as its child.
				nodeObject.transform.parent = CachedTransform;
            	nodeObject.transform.localPosition = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// Y Euler angles used only for the animated node's rotation.
	/// </summary>
	private static int vertical = 0, horizontal = 90;

	void Start()
	{
		// With no button assigned, the first Button found in the children is used as the click
		// target.
		if(levelButton == null)
		{
			levelButton = GetComponentInChildren<UnityEngine.UI.Button>().gameObject;
		}

		UIEventListener.Get(levelButton).onClick += LevelSelect;
	}

	/// <summary>
	/// Restores the reward marker's scale and returns the info widget to the pool, so nothing is
	/// left behind while the node is disabled.
	/// </summary>
	void OnDisable()
	{
		if (reward != null)
		{
			reward.localScale = Vector3.one;
		}
		DeleteInfo();
	}

	public void LevelSelect(GameObject obj)
	{
		// Logs a label such as "MapUI.Node-7" for level 7.
		DlogManager.DlogButtonOnClick(string.Format("{0}.{1}{2}", "MapUI",
		                                            "Node-", levelNumber));
		LevelSelected();
	}

	public void LevelSelected()
	{
		FireOnLevelSelected();
	}

	/// <summary>
	/// The Default branch sets nodeAnimator, so the bounce that follows has an animator to trigger.
	/// </summary>
	public void ChangeNodeToActiveWithAnimation()
	{
		CurrentNodeState = NodeState.Default;
		BounceOpenedNode();
	}

	/// <summary>
	/// Shows the marker with the unlock scale trigger and spawns the reward FX at the node.
	/// </summary>
	public void DisplayReward()
	{
		if(RewardTransform != null)
		{
			RewardTransform.gameObject.SetActive(true);
			PlayeRewardScaleAnimation(SCALE_REWARD_ON_NODE_OPEN_HASH);
			ShowFXOnNode (SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.RewardSpawnFx);
		}
	}

	/// <summary>
	/// Does nothing while nodeAnimator is null, which is the case for the animated node because
	/// that branch never sets it.
	/// </summary>
	public void BounceOpenedNode()
	{
		if(nodeAnimator != null)
		{
			if (nodeAnimator.ContainsParam(BOUNCE_OPENED_NODE_HASH))
			{
				nodeAnimator.SetTrigger(BOUNCE_OPENED_NODE_HASH);
			}

			// FX is shown only near the current node. For example, with CurrentNode 5 this covers
			// levels 4 to 9.
			if (levelNumber <= SingletonMonoBehaviour<Profile>.Instance.CurrentNode + 4 && levelNumber > SingletonMonoBehaviour<Profile>.Instance.CurrentNode - 2)
			{
				ShowFXOnNode (SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.UnlockedNodeFx);
			}
		}
	}

	public void CreateNode()
	{
		CurrentNodeState = NodeState.Default;
	}

	public void CreateAnimatedNodeWithType()
	{
		// While MapData flags a new opened node, SetNodesRoadsUpdated is called on it before the
		// animated node is built.
		if(SingletonMonoBehaviour<Profile>.Instance.MapData.IsNewNodeOpened)
			SingletonMonoBehaviour<Profile>.Instance.MapData.SetNodesRoadsUpdated();

		CurrentNodeState = NodeState.Animated;
	}

	/// <summary>
	/// An existing widget is removed when the leaderboard returns null. A new one is created only
	/// when none exists and the list is non-empty. An existing widget with an empty list is kept
	/// here, and UpdateInfoData removes it.
	/// </summary>
	public void CreateInfo()
	{
		var neighbours = SingletonMonoBehaviour<LeaderboardManager>.Instance.GetNeighbours(LevelNumber);
		if (neighbourInfo != null && neighbours == null)
		{
			DeleteInfo();
		}
		if (neighbourInfo == null && neighbours != null && neighbours.Count > 0)
		{
			neighbourInfo = ObjectPoolHelper.Clone(SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.NodeInfo.gameObject, false).GetComponent<MapNodeInfoController>();
			neighbourInfo.transform.parent = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.NodesInfoRoot;
			neighbourInfo.ConnectedToTransform = CachedTransform;
			neighbourInfo.MainCamera = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.MapCameraControl.MainMapCamera;
			neighbourInfo.CameraTransform = neighbourInfo.MainCamera.transform;
			neighbourInfo.CamerasRootTransform = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.MapCameraControl.transform;
			neighbourInfo.NodeNumber = LevelNumber;
			neighbourInfo.SetOffset(infoSide);
			neighbourInfo.SetPosition();

			// On the current node the widget is created hidden.
			if (levelNumber == SingletonMonoBehaviour<Profile>.Instance.CurrentNode)
			{
				neighbourInfo.gameObject.SetActive(false);
			}
		}
	}

	public void UpdateInfoData()
	{
		var neighbours = SingletonMonoBehaviour<LeaderboardManager>.Instance.GetNeighbours(LevelNumber);
		if (neighbourInfo != null && neighbours != null && neighbours.Count > 0)
		{
			// The default avatar is shown first so the widget has a face while the async load
			// runs. A friend is preferred, and otherwise the first neighbour is used.
			NeighbourInfo.FriendsFaceRenderer.sprite = Sprite.Create(User.DefaultAvatar, new Rect(0f, 0f, User.DefaultAvatar.width, User.DefaultAvatar.height), new Vector2(0f ,0f));
			User neighbour = neighbours.Find(t => t.UserType == UserType.Friend);
			if (neighbour == null)
			{
				neighbour = neighbours[0];
			}

			// The callback replaces the sprite only when a texture arrives, leaving the default
			// avatar in place on a null result.
			neighbour.LoadAvatar(delegate(Texture texture) {
				if (texture != null)
				{
					NeighbourInfo.FriendsFaceRenderer.sprite = Sprite.Create((Texture2D)texture, new Rect(0f ,0f, texture.width, texture.height), new Vector2(0f ,0f));
				}
			});
		}
		else if (neighbourInfo != null)
		{
			if (neighbours == null || neighbours.Count == 0)
			{
				DeleteInfo();
			}
		}
	}

	/// <summary>
	/// The previous widget is returned to the pool first, so each node holds at most one keys
	/// widget. keysPos is the offset passed to its config.
	/// </summary>
	public void CreateKeys()
	{
		DeleteKeys ();

		var keys = ObjectPoolHelper.Clone(SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.NodeKeys.gameObject, false);

		keysControl = keys.GetComponent<MapNodeKeyController>();
		keysControl.SetStarsConfig(SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.CameraPosition, CachedTransform, keysPos);
	}

    /// <summary>
    /// Does nothing before CreateKeys has run.
    /// </summary>
    public void UpdateKeys(int keysCount)
    {
        if (KeysControl != null)
		{
            KeysControl.CurrentKeys = keysCount;
		}
    }

	/// <summary>
	/// The widget is detached from the node before it is pooled, and the field is cleared so
	/// CreateKeys can build a new one.
	/// </summary>
	public void DeleteKeys()
	{
		if (keysControl != null)
		{
			keysControl.transform.parent = null;
			ObjectPoolHelper.ReturnToPool(keysControl.gameObject);
			keysControl = null;
		}
	}

	/// <summary>
	/// The node object is destroyed right away rather than pooled, so its replacement can be built
	/// in the same setter call.
	/// </summary>
	public void DeleteNode()
	{
		if(nodeObject != null)
		{
			DestroyImmediate(nodeObject);
			nodeAnimator = null;
		}
	}

	public void DeleteInfo()
	{
		if (neighbourInfo != null)
		{
			neighbourInfo.transform.parent = null;
			ObjectPoolHelper.ReturnToPool(neighbourInfo.gameObject);
			neighbourInfo = null;
		}
	}

	/// <summary>
	/// After this, RewardTransform can create a new marker as long as the reward is still
	/// uncollected.
	/// </summary>
	public void DeleteReward()
	{
		if(reward != null)
		{
			reward.parent = null;
			ObjectPoolHelper.ReturnToPool(reward.gameObject);
			reward = null;
		}
	}

	/// <summary>
	/// A null fx is ignored. The pooled clone goes under the shared FX parent at this node's world
	/// position.
	/// </summary>
	public void ShowFXOnNode(GameObject fx)
	{
		if(fx != null)
		{
			var newFXTransform = ObjectPoolHelper.Clone(fx, false).transform;
			newFXTransform.parent = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.NodeFXParent;
			newFXTransform.position = CachedTransform.position;
		}
	}

	public void CheckFirstOpenedNode()
	{
		// Broadcasts the event that GUIMapHintsControl listens for while it is shown.
		NotificationCenter.Invoke ("FIRST_NODE_OPENED");
	}

	/// <summary>
	/// The four booster-like types, Energy included, become a BoosterReward with the matching
	/// BoosterType. Coins and gems have their own classes, and any other type logs an error and
	/// returns null.
	/// </summary>
	public static NodeReward GenerateRewardForNode(CompleteNodeRewardData data)
	{
		switch(data.type)
		{
		case NodeRewardType.BoosterAmmo :
			return GenerateBoosterReward (BoosterType.AmmoBonus, data);
		case NodeRewardType.BoosterHeadstart :
			return GenerateBoosterReward (BoosterType.Headstart, data);
		case NodeRewardType.BoosterMultiplier :
			return GenerateBoosterReward (BoosterType.BonusMultiplier, data);
		case NodeRewardType.Energy :
			return GenerateBoosterReward (BoosterType.Energy, data);
		case NodeRewardType.Coins :
			CoinsReward coinsReward = new CoinsReward();
			coinsReward.SetConfigData(data);
			return coinsReward;
		case NodeRewardType.Gems :
			GemsReward gemReward = new GemsReward();
			gemReward.SetConfigData(data);
			return gemReward;
		default :
			CustomDebug.LogError("GUILevelEntryNew -> GenerateRewardForNode : can't gerenate reward for node - ");
			return null;
		}
	}

	private static NodeReward GenerateBoosterReward(BoosterType type, CompleteNodeRewardData data)
	{
		BoosterReward reward = new BoosterReward();
		reward.RewardType = type;
		reward.SetConfigData(data);
		return reward;
	}

	private void PlayeRewardScaleAnimation(int hashName)
	{
		// The trigger fires only when the marker exists and has an Animator.
		if (reward != null)
		{
			var rewardAnimation = reward.GetComponent<Animator>();
			if (rewardAnimation != null)
			{
				rewardAnimation.SetTrigger(hashName);
			}
		}
	}

	private void FireOnLevelSelected()
	{
		if (onLevelSelected != null)
		{
			// Reports this entry's levelNumber to the subscriber.
			onLevelSelected(levelNumber);
		}
	}
}
