/*
 * Runs the level map screen. Once the map decor has loaded, it finds the zone controllers under it
 * and sorts them by object name. Their entries are flattened into one ordered list of level
 * entries, numbered from 1, and each entry is chained to its predecessor's road events. Roads,
 * nodes, keys, rewards and the buddy are then kept in step with the profile's current and
 * available node. ShowDecor loads or reactivates the decor and runs InitializeMap when MapRoot
 * reports it loaded, and UpdateMapAfterSynch rebuilds every entry's state after synced data
 * arrives. A node click goes through LevelSelected, which writes Profile.CurrentNode; the
 * profile's change event then runs the NodeChange coroutine, while CanJumpToAnotherNode blocks
 * further clicks and re-enables itself after a three-second watchdog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GUIMapLevelsControllerNew : SingletonMonoBehaviour<GUIMapLevelsControllerNew>
{
    //------------------------------------------------------
    // Fields
    //------------------------------------------------------
    private const float APPEAR_ANIM_TIME = 0.7f;

    /// <summary>
    /// The string value matches the name of the LoginDataTest method below, as the next field's
    /// value matches UpdateMap.
    /// </summary>
    [Button]
    public string but = "LoginDataTest";
    [Button]
    public string but2 = "UpdateMap";

    /// <summary>
    /// Written into Profile.AvailableNode by LoginDataTest.
    /// </summary>
    public int nno = 10;
    /// <summary>
    /// NotificationCenter event name that UpdateGUIKeysOnMap posts, with the zone number as its
    /// argument.
    /// </summary>
    public const string UPDATE_KEYS_EVENT = "ON_UPDATE_KEYS";

    /// <summary>
    /// Local scale TeleportBuddyToLobby gives the buddy rig when it returns to the lobby.
    /// </summary>
    private readonly Vector3 defaultScale = new Vector3(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// Scale that Teleport passes to buddyOnMap when placing it on the selected node.
    /// </summary>
    private readonly Vector3 updatedScale = new Vector3(1.5f, 1.5f, 1.5f);

    /// <summary>
    /// Rotation that Teleport passes to buddyOnMap together with updatedScale.
    /// </summary>
    private readonly Vector3 defaultRotation = new Vector3(0f, 90f, 0f);
    /// <summary>
    /// Added to the selected node's world position in Teleport: a node at (10, 0, 40) puts the
    /// buddy at (12.9, 0, 25).
    /// </summary>
    private readonly Vector3 mapPositionOffset = new Vector3(2.9f, 0F, -15f);

    /// <summary>
    /// Animator.StringToHash turns the trigger names into ints once, so SetTrigger calls avoid a
    /// string lookup each time.
    /// </summary>
    private int BUDDY_JUMP_ON_NODE_HASH = Animator.StringToHash("jumpOnNode");
    private int BUDDY_JUMP_FROM_NODE_HASH = Animator.StringToHash("jumpFromNode");
    private int NODE_PUSH_HASH = Animator.StringToHash("NodePush");

    [SerializeField]
    private GameObject worldMap;

    [SerializeField]
    private GameObject buddyTeleportInFx;

    [SerializeField]
    private GameObject buddyTeleportOutFx;

    [SerializeField]
    private GameObject gateOpenedFx;

    [SerializeField]
    private GameObject nodeIdleFx;

    [SerializeField]
    private GameObject rewardSpawnFx;

    [SerializeField]
    private GameObject unlockedNodeFx;

    /// <summary>
    /// Only exposed through NodeOpeningTime for other map components.
    /// </summary>
    [SerializeField]
    private float nodeOpeningTime;

    /// <summary>
    /// Seconds GateReachedCoroutine waits after playing a zone's reached-gate effect before showing
    /// that zone's lock idle effect.
    /// </summary>
    [SerializeField]
    private float gateReachedTime;

    /// <summary>
    /// When set, RecheckNodes opens every lagging road in one pass instead of stopping after the
    /// first.
    /// </summary>
    [SerializeField]
    private bool isDebug;

    /// <summary>
    /// Indexed by zone number in ClickGates to pick the type shown in the unlock popup.
    /// </summary>
    [SerializeField]
    private List<NodeTypes> nodeTypes;

    /// <summary>
    /// GetNodeLinkByType reads index 0 for an opened node, 1 for a locked one and 2 for an opened
    /// first node, so at least three items are needed.
    /// </summary>
    [SerializeField]
    private List<GameObject> nodePrefabLinks;

    [SerializeField]
    private MapNodeAnimatedChange nodeAnimatedPrefabLinks;

    /// <summary>
    /// Indexed by a zone's position after sorting, so it must hold at least as many items as there
    /// are zone controllers under decorRoot.
    /// </summary>
    [SerializeField]
    private List<NodeTypes> zonesType;

    /// <summary>
    /// One flag per level entry, at index level number minus one. It is loaded from MapData and
    /// saved back after every change.
    /// </summary>
    private List<bool> collectedRewards;

    [SerializeField]
    private MapNodeInfoController nodeInfo;

    [SerializeField]
    private MapNodeKeyController nodeKeys;

    //map camera position
    [SerializeField]
    private Transform cameraPosition;

    [SerializeField]
    private Transform camerasRoot;

    [SerializeField]
    private MapScrollView mapScroll;

    [SerializeField]
    private MapCameraRootController mapCameraControl;

    [SerializeField]
    private RoadSlicerConfig roadConfig;

    [SerializeField]
    private Transform nodesInfoRoot;

    [SerializeField]
    private NodePlayButton mapButtonPlay;

    [SerializeField]
    private MapFingerHints mapGateFinger;

    [SerializeField]
    private ComingSoonReview comingSoon;

    [SerializeField]
    private Transform nodeFXParent;

    [SerializeField]
    private Transform decorRoot;

    private UnityEngine.Object decorPrefab;
    /// <summary>
    /// MapRoot's transform, reparented under decorRoot. It is null until the first InitializeMap,
    /// and ShowDecor uses that to choose between loading the Map scene and reactivating this
    /// object.
    /// </summary>
    private Transform decorInstance;

    [SerializeField]
    private GUIBounceControl playButtonBounce;

    [SerializeField]
    private TweenFOV mapCameraAnimation;

    [SerializeField]
    private BuddyOnMap buddyOnMap;

    /// <summary>
    /// Set by InitializeMap. UpdateMap does nothing until it is true.
    /// </summary>
    private bool IsInitialize;
    
    private GUILevelEntryNew currentSelectedEntry;
    private Transform buddyRigTransform;
    private MapShadersControl shadersControl;
    private GUIMapKeysController keyControl;
    private MapNodeRewardControl rewardsControl;

    /// <summary>
    /// Entry count of each zone in sorted order, rebuilt by ConnectNodes and summed by
    /// FirstNodeIndexAfterCurrentZone.
    /// </summary>
    private List<int> nodesPerZone;

    /// <summary>
    /// Zone gate-check reports received since the last completed round. IncreaseCheckedGatesCount
    /// resets it to zero.
    /// </summary>
    private int checkedGatesCount;


    private bool canJumpToAnotherNode;


    private bool isGatesChecked;

    private bool isScrollEnabled;

    /// <summary>
    /// Becomes true on the first splash fade-out and then stays true, so later map openings show
    /// the buddy at once.
    /// </summary>
    private bool isSplashIntroFadeWasShoving;
    /// <summary>
    /// Set when MoveBuddyToMap runs before the splash fade. SplashIntroFadeWasShoving then shows
    /// the buddy and clears it.
    /// </summary>
    private bool needShowBuddyAfterSpalshIntroFade;

    private List<Transform> zonesRoot = new List<Transform>();
    /// <summary>
    /// Zone controllers sorted by object name. Index z holds zone number z + 1.
    /// </summary>
    private List<GUIMapZoneController> zoneControllers = new List<GUIMapZoneController>();
    /// <summary>
    /// Every zone's entries in zone order. Index i holds the level whose LevelNumber is i + 1.
    /// </summary>
    private List<GUILevelEntryNew> levelEntries = new List<GUILevelEntryNew>();
    /// <summary>
    /// Filled with a false value for each entry by GenerateRewards.
    /// </summary>
    private Dictionary<int, bool> isRewardsCollected = new Dictionary<int, bool>();


    //------------------------------------------------------
    // Events
    //------------------------------------------------------
    public static event Action OnMapStuffPositionChange;
    /// <summary>
    /// Raised when the three-second watchdog in CanJumpToAnotherNodeIEnumerator has to re-enable
    /// jumping itself.
    /// </summary>
    public static event Action OnMapStuffPositionChangeFault;
    public static event Action OnNodeSelected;
    /// <summary>
    /// NodeChange raises it with true before the buddy moves and with false after it reaches the
    /// lobby.
    /// </summary>
    public static event Action<bool> OnNodeChangeWithBlockTouches;
    public static event Action OnMoveToLobby;
    public static event Action OnJumpBecomeAvailable;
    public static event Action OnGateCheckComplete;
    public static event Action OnMapClose;
    public static event Action OnMapOpen;
    public static event Action OnZoneKingsChanged;
    public static event Action OnMapDecorInitialize;
    public static event Action OnMapDecorDestroy;
    public static event Action OnUpdateMapAfterSynch;


    //------------------------------------------------------
    // Property
    //------------------------------------------------------

    public NodePlayButton MapButtonPlay
    {
        get
        {
            return this.mapButtonPlay;
        }
    }

    public Transform NodeFXParent
    {
        get
        {
            return nodeFXParent;
        }
    }

    public RoadSlicerConfig RoadConfig
    {
        get
        {
            return this.roadConfig;
        }
    }

    public MapCameraRootController MapCameraControl
    {
        get
        {
            return this.mapCameraControl;
        }
    }

    public Transform NodesInfoRoot
    {
        get
        {
            return this.nodesInfoRoot;
        }
    }

    public MapNodeAnimatedChange NodeAnimatedPrefabLinks
    {
        get
        {
            return this.nodeAnimatedPrefabLinks;
        }
    }

    public MapScrollView MapScroll
    {
        get
        {
            return this.mapScroll;
        }
    }

    public Transform CameraPosition
    {
        get
        {
            return this.cameraPosition;
        }
    }

    public Transform CamerasRoot
    {
        get
        {
            return this.camerasRoot;
        }
    }

    public MapNodeKeyController NodeKeys
    {
        get
        {
            return this.nodeKeys;
        }
    }

    public MapNodeInfoController NodeInfo
    {
        get
        {
            return this.nodeInfo;
        }
    }

    public float NodeOpeningTime
    {
        get
        {
            return this.nodeOpeningTime;
        }
    }

    public GameObject BuddyTeleportOutFx
    {
        get
        {
            return this.buddyTeleportOutFx;
        }
    }

    public GameObject BuddyTeleportInFx
    {
        get
        {
            return this.buddyTeleportInFx;
        }
    }

    public GameObject GateOpenedFx
    {
        get
        {
            return this.gateOpenedFx;
        }
    }

    public GameObject RewardSpawnFx
    {
        get
        {
            return this.rewardSpawnFx;
        }
    }

    public GameObject UnlockedNodeFx
    {
        get
        {
            return this.unlockedNodeFx;
        }
    }

    public List<int> NodesPerZone
    {
        get
        {
            return this.nodesPerZone;
        }
    }

    public GUILevelEntryNew CurrentSelectedEntry
    {
        get
        {
            return this.currentSelectedEntry;
        }
        // Also copies the entry's NodeType into CurrentSelectedEntryType, so the value must not be
        // null.
        private set
        {
            this.currentSelectedEntry = value;
            this.CurrentSelectedEntryType = this.currentSelectedEntry.NodeType;
        }
    }

    public NodeTypes CurrentSelectedEntryType { get; set; }

    public List<GUILevelEntryNew> LevelEntries
    {
        get
        {
            return levelEntries;
        }
    }

    public List<bool> CollectedRewards
    {
        get
        {
            return this.collectedRewards;
        }
    }

    public List<NodeTypes> NodeTypes
    {
        get
        {
            return this.nodeTypes;
        }
    }

    public TweenFOV MapCameraAnimation
    {
        get
        {
            return this.mapCameraAnimation;
        }
    }

    public bool IsMapActive { get; set; }

    public MapFingerHints MapGateFinger
    {
        get
        {
            return this.mapGateFinger;
        }
    }

    /// <summary>
    /// Fetched lazily from the Actor singleton's Animator object. Unity's == null is also true for
    /// a destroyed object, so a destroyed rig is looked up again.
    /// </summary>
    private Transform BuddyRigTransform
    {
        get
        {
            if(this.buddyRigTransform == null)
            {
                 this.buddyRigTransform = SingletonMonoBehaviour<Actor>.Instance.Animator.gameObject.transform;
            }

            return this.buddyRigTransform;
        }
    }

    /// <summary>
    /// Sibling component on this GameObject, fetched on first use. If it is absent, GetComponent
    /// returns null and the lookup repeats on every access.
    /// </summary>
    public MapShadersControl ShadersControl
    {
        get
        {
            if (this.shadersControl == null)
            {
                this.shadersControl = GetComponent<MapShadersControl>();
            }

            return this.shadersControl;
        }
    }

    public GUIMapKeysController KeyControl
    {
        get
        {
            if (this.keyControl == null)
            {
                this.keyControl = GetComponent<GUIMapKeysController>();
            }

            return this.keyControl;
        }
    }

    public MapNodeRewardControl RewardsControl
    {
        get
        {
            if (this.rewardsControl == null)
            {
                this.rewardsControl = GetComponent<MapNodeRewardControl>();
            }

            return this.rewardsControl;
        }
    }

    public List<GUIMapZoneController> ZoneControllers
    {
        get
        {
            return this.zoneControllers;
        }
    }

    /// <summary>
    /// On a change to true, raises OnJumpBecomeAvailable and a position change. On a change to
    /// false while active, restarts the watchdog coroutine. The coroutine is started by its name so
    /// that StopCoroutine with the same string can cancel an earlier run. Assigning the current
    /// value again does nothing.
    /// </summary>
    public bool CanJumpToAnotherNode
    {
        get
        {
            return this.canJumpToAnotherNode;
        }
        set
        {
            if (this.canJumpToAnotherNode != value && value)
            {
                if (OnJumpBecomeAvailable != null)
                {
                    OnJumpBecomeAvailable();
                }
                OnMapStuffPositionChangeEvent();
            }

            if (this.canJumpToAnotherNode != value && !value && gameObject.activeInHierarchy)
            {
                StopCoroutine("CanJumpToAnotherNodeIEnumerator");
                StartCoroutine("CanJumpToAnotherNodeIEnumerator");
            }

            this.canJumpToAnotherNode = value;
        }
    }

    /// <summary>
    /// If jumping is still blocked after three seconds, forces it back on and raises the fault
    /// event. This caps an input block at about three seconds when no code re-enables jumping.
    /// </summary>
    private IEnumerator CanJumpToAnotherNodeIEnumerator()
    {
        yield return new WaitForSeconds(3f);

        if (!canJumpToAnotherNode)
        {
            CanJumpToAnotherNode = true;
            if (OnMapStuffPositionChangeFault != null)
            {
                OnMapStuffPositionChangeFault();
            }
        }
    }

    public bool IsGatesChecked
    {
        get
        {
            return this.isGatesChecked;
        }

        // Only a change from false to true runs RecheckNodes and then raises OnGateCheckComplete.
        // Setting it to true again is ignored.
        set
        {
            if (this.isGatesChecked != value && value)
            {
                RecheckNodes();
                if (OnGateCheckComplete != null)
                {
                    OnGateCheckComplete();
                }
            }

            this.isGatesChecked = value;
        }
    }

    private bool isTimeToCollectReward;

    public bool IsTimeToCollectReward
    {
        get
        {
            return isTimeToCollectReward;
        }

        // Setting it to true unlocks the scene at once. TimeToCollectReward keeps polling this
        // flag and waits until it turns false.
        set
        {
            isTimeToCollectReward = value;

            if (isTimeToCollectReward)
            {
                UIManager.Instance.lockScene(false, false);
            }
        }
    }

    public bool IsScrollEnabled
    {
        get
        {
            return isScrollEnabled;
        }

        // Mirrors the value onto mapScroll.enabled, so mapScroll must be assigned.
        set
        {
            isScrollEnabled = value;
            mapScroll.enabled = isScrollEnabled;
        }
    }


    //------------------------------------------------------
    // Main methods
    //------------------------------------------------------

    private void DestroyDecor()
    {
        // Detaches the coming-soon widget and pulls nodeIdleFx back under nodeFXParent. The effect
        // is otherwise parented to a node inside the decor that is about to be hidden.
        comingSoon.ConnectedToTransform = null;
        nodeIdleFx.transform.parent = nodeFXParent;

        if (decorInstance != null)
        {
            decorInstance.gameObject.SetActive(false);
        }

        buddyOnMap.gameObject.SetActive(false);
        buddyOnMap.UnloadRig();

        // Unloading unused assets goes through the Scheduler with zero delay instead of running
        // inline, after the rig has been unloaded.
        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
        {
            Resources.UnloadUnusedAssets();
        }, 0f);

        if (OnMapDecorDestroy != null)
        {
            OnMapDecorDestroy();
        }

    }

    /// <summary>
    /// The order is required. ConnectNodes builds the zone and entry lists, which the reward,
    /// numbering and zone-type steps all read. The selected entry comes from CurrentNode minus one,
    /// clamped at 0: CurrentNode 5 selects index 4, and 0 or 1 selects index 0.
    /// </summary>
    private void InitializeMap(System.Action onComplete = null)
    {
        IsInitialize = true;

        decorInstance = SingletonMonoBehaviour<MapRoot>.Instance.transform;
        decorInstance.parent = decorRoot;
        decorInstance.localPosition = Vector3.zero;

        ConnectNodes();
        GenerateRewards();
        EnumerateLevels();
        GenerateNodesForZones();


        ChangeCurrentSelectedEntry(
           Mathf.Max(0, SingletonMonoBehaviour<Profile>.Instance.CurrentNode - 1)
        );

        // Map progress and challenges are refreshed after numbering and before the node info
        // widgets are created.
        SingletonMonoBehaviour<Profile>.Instance.MapData.UpdateMapProgress();
        SingletonMonoBehaviour<ChallengeManager>.Instance.UpdateChallenges();
        CreateInfoForNodes();

        // Entry i shows the stars of level i + 1, since MissionManager takes 1-based node numbers.
        for (int i = 0; i < LevelEntries.Count; i++)
        {
            LevelEntries[i].UpdateKeys(SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars(i + 1));
        }

        SetButtonPlayDefaultParams();

        // Plays the jump animation only when the map screen is the current screen.
        if (UIManager.Instance.CurrentScreen != null && UIManager.Instance.CurrentScreen.ID == UIScreens.MapUI)
        {
            currentSelectedEntry.NodeAnimator.SetTrigger(BUDDY_JUMP_ON_NODE_HASH);
        }

        ComingSoonPosition comingSoonPosition = decorRoot.GetComponentInChildren<ComingSoonPosition>();

        if (comingSoonPosition != null)
        {
            comingSoon.ConnectedToTransform = comingSoonPosition.CachedTransform;
        }

        // Copies the synced reward flags by index over the loaded ones and saves them.
        // FirstListReward must not have more items than collectedRewards.
        if (OursParseData.FirstListReward.Count > 0 && collectedRewards != null)
        {
            for (int i = 0; i < OursParseData.FirstListReward.Count; i++)
            {
                collectedRewards[i] = OursParseData.FirstListReward[i];
            }

            SingletonMonoBehaviour<Profile>.Instance.MapData.SaveRewardCollectedInfo(collectedRewards);
        }

        if (onComplete != null)
        {
            onComplete();
        }

        if (OnMapDecorInitialize != null)
        {
            OnMapDecorInitialize();
        }
    }

    /// <summary>
    /// Fills the Profile with fixed values, then feeds ParseMapData a dictionary keyed by the node
    /// numbers "1" to "3", each with a two-item array.
    /// </summary>
    public void LoginDataTest()
    {
        SingletonMonoBehaviour<Profile>.Instance.TopScore = 54545665;
        SingletonMonoBehaviour<Profile>.Instance.Gems = 1000;
        SingletonMonoBehaviour<Profile>.Instance.Coins = 25235;
        SingletonMonoBehaviour<Profile>.Instance.AvailableNode = nno;
        SingletonMonoBehaviour<Profile>.Instance.CurrentNode = 2;
        SingletonMonoBehaviour<Profile>.Instance.AvailableZone = 1;
        SingletonMonoBehaviour<Profile>.Instance.CurrentZone = 1;
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("1", new object[] { 26784, 1 });
        data.Add("2", new object[] { 54545, 2 });
        data.Add("3", new object[] { 54545, 1 });
        SingletonMonoBehaviour<OursParseData>.Instance.ParseMapData(data);
    }

    /// <summary>
    /// Skipped on the game-over screen and before the first InitializeMap. CurrentScreen must not
    /// be null here.
    /// </summary>
    public void UpdateMap()
    {
        if (UIManager.Instance.CurrentScreen.ID != UIScreens.GameOverUI)
        {
            if (IsInitialize)
            {
                SingletonMonoBehaviour<Profile>.Instance.MapData.UpdateMapProgress();
                UpdateMapAfterSynch();
            }
        }
    }


    /// <summary>
    /// currentNode is a zero-based index into levelEntries, not a level number.
    /// </summary>
    public void ChangeCurrentSelectedEntry(int currentNode)
    {
        this.CurrentSelectedEntry = levelEntries[currentNode];
    }
    //------------------------------------------------------
    // Unity API
    //------------------------------------------------------

    private void OnEnable()
    {
        // Every subscription here has a matching removal in OnDisable, so handlers do not pile up
        // across enable cycles.
        Profile.OnCurrentNodeChanged += HandleOnCurrentNodeChanged;
        SplashLoader.SplashIntroFadeOut += SplashIntroFadeWasShoving;
        NewSplashLoader.SplashIntroFadeOut += SplashIntroFadeWasShoving;
        LeaderboardManager.OnScoreBoardChanged += CreateInfoForNodes;

        ParseStatistics.OnParsePrefsLoaded += UpdateZoneKingsAvatars;
        LeaderboardManager.OnScoreBoardChanged += UpdateZoneKingsAvatars;
        LLParseManager.OnLogoutEvent += UpdateZoneKingsAvatars;
        
        if(mapCameraAnimation != null)
        {
            mapCameraAnimation.OnFovUpdate += OnMapStuffPositionChangeEvent;
        }

        if(mapCameraControl != null)
        {
            mapCameraControl.OnPositionChange += this.OnMapStuffPositionChangeEvent;
        }

        if(mapScroll != null)
        {
            mapScroll.OnContentPositionChange += this.OnMapStuffPositionChangeEvent;
        }

        ParseStatistics.OnLoginSucceedAfterFetch += UpdateMapAfterSynch;
        LLParseManagerOURS.OnLoginSucceedAfterFetch += UpdateMap;
    }

    /// <summary>
    /// Moves the node info root under the UI camera when one exists, then zeroes its local
    /// position.
    /// </summary>
    private void Start()
    {
        if(nodesInfoRoot != null && UIManager.Instance.UICamera != null)
        {
            nodesInfoRoot.parent = UIManager.Instance.UICamera.transform;
        }

        nodesInfoRoot.localPosition = Vector3.zero;
    }

    private void OnDisable()
    {
        Profile.OnCurrentNodeChanged -= HandleOnCurrentNodeChanged;
        SplashLoader.SplashIntroFadeOut -= SplashIntroFadeWasShoving;
        NewSplashLoader.SplashIntroFadeOut -= SplashIntroFadeWasShoving;
        LeaderboardManager.OnScoreBoardChanged -= CreateInfoForNodes;

        ParseStatistics.OnParsePrefsLoaded -= UpdateZoneKingsAvatars;
        LeaderboardManager.OnScoreBoardChanged -= UpdateZoneKingsAvatars;
        LLParseManager.OnLogoutEvent -= UpdateZoneKingsAvatars;
        
        if(mapScroll != null)
        {
            mapScroll.OnContentPositionChange -= this.OnMapStuffPositionChangeEvent;
        }

        mapCameraAnimation.OnFovUpdate -= this.OnMapStuffPositionChangeEvent;
        mapCameraControl.OnPositionChange -= this.OnMapStuffPositionChangeEvent;

        ParseStatistics.OnLoginSucceedAfterFetch -= UpdateMapAfterSynch;
        LLParseManagerOURS.OnLoginSucceedAfterFetch -= UpdateMap;
    }

    //------------------------------------------------------
    // Public Methods
    //------------------------------------------------------

    private void MoveBuddyToMap()
    {
        // Blocks node clicks until the buddy has arrived, which also starts the watchdog.
        CanJumpToAnotherNode = false;

        if (UIManager.Instance.CurrentScreen.ID == UIScreens.MapUI)
        {
            this.ShadersControl.SetMapShaders();
        }

        // Before the splash fade has run, showing the buddy is deferred until
        // SplashIntroFadeWasShoving fires.
        if(isSplashIntroFadeWasShoving)
        {
            ShowBuddyInWithTeleport();
        }
        else
        {
            needShowBuddyAfterSpalshIntroFade = true;
        }
    }

    /// <summary>
    /// Plays the appear effects at once and places the buddy 0.1 seconds later through Teleport.
    /// </summary>
    private void ShowBuddyInWithTeleport()
    {
        ShowBuddyIn();

        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
        {
            Teleport();
        }, 0.1f);
    }

    /// <summary>
    /// One-shot handler. After the first fade from either splash source it unsubscribes from both,
    /// and the flag stays true.
    /// </summary>
    private void SplashIntroFadeWasShoving()
    {
        isSplashIntroFadeWasShoving = true;

        if(needShowBuddyAfterSpalshIntroFade)
        {
            ShowBuddyInWithTeleport();
            needShowBuddyAfterSpalshIntroFade = false;
        }

        SplashLoader.SplashIntroFadeOut -= SplashIntroFadeWasShoving;
        NewSplashLoader.SplashIntroFadeOut -= SplashIntroFadeWasShoving;
    }

    public void MoveBuddyToLobby()
    {
        TeleportBuddyToLobby();

        BaseUI screen = UIManager.Instance.CurrentScreen;
        
        // Opens the hero screen only when no screen is current or the map screen is.
        if (screen == null || screen.ID == UIScreens.MapUI)
        {
            OpenHeroseUI();
        }
    }

    /// <summary>
    /// Opens GameStarUI only outside endless mode when JustStartGame was already true, then sets it
    /// to true. The first call after the flag is cleared therefore opens nothing.
    /// </summary>
    private void OpenHeroseUI()
    {
        if(GameModeManager.Instance.gameMode != GameModeManager.GameMode.endless && SingletonMonoBehaviour<Profile>.Instance.JustStartGame)
        {
            UIManager.Get(UIScreens.GameStarUI).Open(true);
        }

        SingletonMonoBehaviour<Profile>.Instance.JustStartGame = true;
    }

    /// <summary>
    /// Resets the rig's local transform to scale 0.5 with zero rotation and position.
    /// </summary>
    public void TeleportBuddyToLobby()
    {
        BuddyRigTransform.localScale = defaultScale;
        BuddyRigTransform.eulerAngles = Vector3.zero;
        BuddyRigTransform.localPosition = Vector3.zero;
    }

    public void Teleport()
    {
        buddyOnMap.BuddyAppear();
        // Places the buddy at the selected node plus mapPositionOffset, then checks for a pending
        // node reward popup.
        buddyOnMap.SetTransformProperties(currentSelectedEntry.CachedTransform.position + mapPositionOffset, defaultRotation, updatedScale);
        GetTodayFirstReward(null);
    }

    /// <summary>
    /// Has the BaseUI close-callback signature, so it can pass itself to CanOpenUI. When it is
    /// called back with a closed screen, it removes itself from that screen's OnClose.
    /// </summary>
    private void GetTodayFirstReward(BaseUI obj)
    {
        bool canOpenUI = UIRelationshipMaintenance.CanOpenUI(UIManager.Instance.CurrentScreen, UIScreens.NodeRewardPopup, GetTodayFirstReward);
        if (canOpenUI)
        {
            // The popup needs full stars on the current node, a false reward flag at index
            // CurrentNode minus one, and no saved prefs key. For CurrentNode 3, stars come from
            // node 3 while the flag and key use index 2 ("RewardNodePosition - 2").
            if (SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars(SingletonMonoBehaviour<Profile>.Instance.CurrentNode) >= MissionManager.STARS_PER_NODE && !GUIMapLevelsControllerNew.Instance.CollectedRewards[Mathf.Max(0, Profile.Instance.CurrentNode - 1)] && !CustomPlayerPrefs.GetBool("RewardNodePosition - " + Mathf.Max(0, Profile.Instance.CurrentNode - 1)))
            {
                UIManager.Get(UIScreens.NodeRewardPopup).Open(false);
            }
        }

        if (obj != null)
        {
            obj.OnClose -= GetTodayFirstReward;
        }
    }

    public GameObject GetNodeLinkByType(bool opened, bool firstNode = false)
    {
        return opened ? (firstNode ? nodePrefabLinks[2] : nodePrefabLinks[0]) : nodePrefabLinks[1];
    }

    /// <summary>
    /// Zone z takes zonesType[z]. This matches the sorted order in ConnectNodes because zonesRoot
    /// was built in that same loop.
    /// </summary>
    public void GenerateNodesForZones()
    {
        for (int z = 0; z < zonesRoot.Count; z++)
        {
            GUILevelEntryNew[] nodes = zonesRoot[z].GetComponentsInChildren<GUILevelEntryNew>();
            foreach (var node in nodes)
            {
                node.NodeType = zonesType[z];
                node.CurrentNodeState = NodeState.Default;
            }
        }
    }

    public void DeleteNodesFromZones()
    {
        foreach (var zone in zonesRoot)
        {
            var nodes = zone.GetComponentsInChildren<GUILevelEntryNew>();
            foreach (var node in nodes)
            {
                node.DeleteNode();
            }
        }
    }

    /// <summary>
    /// Entry i - 1 owns the road leading to level i, so the loop starts at 1. Each pass either
    /// shows the unlock road to the available node or completes a road the profile has already
    /// passed. For example, with AvailableNode 4 and the roads of entries 0 to 2 all unopened, one
    /// call opens only entry 0's road unless isDebug is set.
    /// </summary>
    public void RecheckNodes()
    {
        for (int i = 1; i < levelEntries.Count; i++)
        {
            // The branch for the newly available node. It marks the unlock road as shown in
            // MapData, completes that road and plays the gate-reached effect of the zone.
            if (Profile.Instance.AvailableNode == i && !levelEntries[i - 1].IsUnlockedRoadOpened && SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars(i) >= 0)
            {
                Profile.Instance.MapData.UnlockedRoadShowedOnNode = i;
                levelEntries[i - 1].IsUnlockedRoadOpened = true;
                levelEntries[i - 1].RoadController.CompleteUnlockedRoad();
                GateReached(GetZoneWithType(levelEntries[i - 1].NodeType), false);
                if (levelEntries[i - 1].NodeType == global::NodeTypes.Racks)
                {
                    EnableFingerOnGates(true);
                }
            }
            else if ((Profile.Instance.AvailableNode > i && !levelEntries[i - 1].IsRoadOpened))
            {
                EnableFingerOnGates(false);

                levelEntries[i - 1].IsRoadOpened = true;
                levelEntries[i - 1].RoadController.CompleteRoad(levelEntries[i - 1].IsUnlockedRoadOpened);
                levelEntries[i - 1].IsUnlockedRoadOpened = true;
                levelEntries[i - 1].RoadController.NodeOpenedEvent -= NodeOpenedEvent;
                levelEntries[i - 1].RoadController.NodeOpenedEvent += NodeOpenedEvent;
                // The camera targets the z of the node before the available one, or float.MinValue
                // when there is none.
                float cameraPos = GetCameraPositionToSetAfterUnlockNode();

                mapCameraControl.SetNextPosition(cameraPos, false);

                if (!isDebug)
                {
                    break;
                }
            }

            // Jumping is re-enabled only when the loop reaches the last entry without breaking.
            if (i == levelEntries.Count - 1)
            {
                CanJumpToAnotherNode = true;
            }
        }

        // Updates the key display for the zone of the current entry, clamped to index 0.
        UpdateGUIKeysOnMap(LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].ZoneNumber);
    }

    /// <summary>
    /// Subscribed to a road's NodeOpenedEvent in RecheckNodes. Each time it fires, the profile's
    /// current node advances by one.
    /// </summary>
    private void NodeOpenedEvent()
    {
        Profile.Instance.CurrentNode++;
    }

    /// <summary>
    /// Clears the flag, waits until any reward collection ends, then asks every zone to check its
    /// gates. Completion is counted in IncreaseCheckedGatesCount.
    /// </summary>
    public void RecheckGates()
    {
        IsGatesChecked = false;
        StartCoroutine(TimeToCollectReward(() =>
        {
            foreach (var zoneController in zoneControllers)
            {
                zoneController.CheckGates();
            }
        }));
    }

    /// <summary>
    /// Same zone checks as RecheckGates, but without resetting IsGatesChecked and without waiting
    /// for reward collection.
    /// </summary>
    public void ForcedRecheckGates()
    {
        foreach (var zoneController in zoneControllers)
        {
            zoneController.CheckGates();
        }
    }

    /// <summary>
    /// With three zones, the third call sets IsGatesChecked to true and resets the counter to 0.
    /// RecheckNodes runs only if the flag was false.
    /// </summary>
    public void IncreaseCheckedGatesCount()
    {
        checkedGatesCount++;
        if (checkedGatesCount >= zoneControllers.Count)
        {
            IsGatesChecked = true;
            checkedGatesCount = 0;
        }
    }

    /// <summary>
    /// zone is 1-based. The value starts at the zone's entry count plus one, and only a match on
    /// node lowers it to that entry's in-zone number, which is at most the count. For a zone of 5
    /// entries the result is false when node is in it and true otherwise.
    /// </summary>
    public bool IsNextNodeFromAnotherZone(int node, int zone)
    {
        int prevZoneMaxLevel = zoneControllers[zone - 1].ZoneEntries.Count + 1;
        for (int i = 0; i < zoneControllers[zone - 1].ZoneEntries.Count; i++)
        {
            if (zoneControllers[zone - 1].ZoneEntries[i].LevelNumber == node)
            {
                prevZoneMaxLevel = zoneControllers[zone - 1].ZoneEntries[i].ZoneLevelNumber;
            }
        }

        return zoneControllers[zone - 1].ZoneEntries.Count < prevZoneMaxLevel;
    }

    /// <summary>
    /// Returns early, still running onComplete, when the requested state is already set. When
    /// showing, the old decor is hidden and the rig reloaded first. InitializeMap, and through it
    /// onComplete, then runs only when MapRoot.OnLoaded fires.
    /// </summary>
    public void ShowDecor(bool show, System.Action onComplete = null)
    {
        if (IsMapActive == show)
        {
            if (onComplete != null)
            {
                onComplete();
            }

            return;
        }

        worldMap.SetActive(show);
        nodesInfoRoot.gameObject.SetActive(show);

        if (show)
        {
            IsMapActive = true;
            DestroyDecor();

            buddyOnMap.gameObject.SetActive(true);
            buddyOnMap.LoadRig();

            if (decorInstance == null)
            {
                // On first use the Map scene is loaded additively, and MapRoot reports when it is
                // ready.
                Application.LoadLevelAdditive("Map");

                MapRoot.OnLoaded += () =>
                {
                    InitializeMap(onComplete);
                };
            }
            else
            {
                // The decor already exists, so its loaded handler is attached and the object is
                // reactivated.
                MapRoot.OnLoaded += () =>
                {
                    InitializeMap(onComplete);
                };

                decorInstance.gameObject.SetActive(true);
            }
        }
        else
        {
            IsMapActive = false;
            DestroyDecor();

            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    /// <summary>
    /// Scrolling is allowed only once the first-launch state has reached ShowMap. The buddy moves
    /// 0.1 seconds after the decor is ready, but OnMapOpen is raised at once, possibly before
    /// loading finishes.
    /// </summary>
    public void ShowMap()
    {
        if (Profile.Instance.FirstLaunchState >= FirstLaunchStates.ShowMap)
        {
            IsScrollEnabled = true;
        }
        else
        {
            IsScrollEnabled = false;
        }

        SingletonMonoBehaviour<ChallengeManager>.Instance.SetActiveChallenge(null);

        ShowDecor(true, () =>
        {
            SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
            {
                MoveBuddyToMap();
            }, 0.1f);
        });

        if (OnMapOpen != null)
        {
            OnMapOpen();
        }

        OnMapStuffPositionChangeEvent();
    }

    /// <summary>
    /// Hides the gate hint, disables scrolling, switches shaders off map mode and raises OnMapClose
    /// without touching the decor.
    /// </summary>
    public void HideMap()
    {
        EnableFingerOnGates(false);
        IsScrollEnabled = false;
        ShadersControl.SetSessionShaders(false);

        if (OnMapClose != null)
        {
            OnMapClose();
        }
    }

    public void UnloadZoneKingsAvatars(UserType type)
    {
        foreach(var zoneController in zoneControllers)
        {
            zoneController.UnloadZoneKing(type);
        }
    }

    public void UpdateGUIKeysOnMap(int currentZone)
    {
        NotificationCenter.Invoke(GUIMapLevelsControllerNew.UPDATE_KEYS_EVENT, currentZone);
    }

    /// <summary>
    /// currentZone indexes nodeTypes directly when picking the type for the unlock popup.
    /// </summary>
    public void ClickGates(float cameraNextPosition, int currentZone, int keysToOpenThisGate, PriceTierManager.PriceTier price)
    {
        EnableFingerOnGates(false);
        UIManager.Instance.ShowUnlockPopup(currentZone, keysToOpenThisGate, nodeTypes[currentZone], price);
    }

    /// <summary>
    /// Does nothing unless the online settings flag allows it. With neither social login active,
    /// opens the login popup with inviting turned off.
    /// </summary>
    public void ClickAreaKing(float cameraNextPosition, float kingXPosition, int kingOfZone, GameObject portrait)
    {
        if (!OnLineSetting.instance.IosSettingShow)
        {
            return;
        }

        if (!Facebook.Unity.FB.IsLoggedIn && !WeChatManager.IsLoginWeChat)
        {
            FacebookLoginPopup facebookerPopup = UIManager.Get(UIScreens.FacebookLoginPopup) as FacebookLoginPopup;
            facebookerPopup.isInviteOpen = false;
            facebookerPopup.Open(false);
        }
       
    }

    public void ClickNeighbours(float offset, int currentNode)
    {
    }

    /// <summary>
    /// Guarded by the in-memory flag and collects the entry's own reward. The index is level number
    /// minus one.
    /// </summary>
    public void CollectReward(int rewardNodePosition)
    {
        if (collectedRewards[rewardNodePosition])
        {
            return;
        }

        levelEntries[rewardNodePosition].NodeReward.CollectReward();
        FinishRewardCollection(rewardNodePosition);
    }

    /// <summary>
    /// Guarded by the saved prefs key instead. The key is written before collecting, so a repeated
    /// call returns early even if collection raises further calls.
    /// </summary>
    public void CollectReward(int rewardNodePosition, NodeReward reward)
    {
        if (CustomPlayerPrefs.GetBool("RewardNodePosition - " + rewardNodePosition))
        {
            return;
        }

        CustomPlayerPrefs.SetBool("RewardNodePosition - " + rewardNodePosition, true, true);
        reward.CollectReward();
        FinishRewardCollection(rewardNodePosition);
    }

    /// <summary>
    /// Marks as collected each node with full stars, where index i checks node i + 1, then saves
    /// the whole list.
    /// </summary>
    public void SetCollectReward()
    {
        if(collectedRewards != null)
        {
            for(int i = 0; i < collectedRewards.Count; i++)
            {
               if(SingletonMonoBehaviour<Profile>.Instance.MapData.GetNodeCompletedStarsForNode(i + 1) >= MissionManager.STARS_PER_NODE)
                {
                    collectedRewards[i] = true;
                }
            }

            SingletonMonoBehaviour<Profile>.Instance.MapData.SaveRewardCollectedInfo(collectedRewards);
        }
    }

    public void OnOffNodeInfoRoot(bool show)
    {
        NodesInfoRoot.gameObject.SetActive(show);
    }

    /// <summary>
    /// Has the side effect of moving the idle effect to the selected node before returning the jump
    /// trigger.
    /// </summary>
    public int GetJumpOnNodeTrigger()
    {
        ChangeNodeIdlePosition();
        return BUDDY_JUMP_ON_NODE_HASH;
    }

    /// <summary>
    /// Attaches the play button to the current node's entry, takes its info-side offset and
    /// repositions it.
    /// </summary>
    public void UpdateButtonPlayConfig()
    {
        mapButtonPlay.ConnectedToTransform = LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].CachedTransform;
        mapButtonPlay.GetOffset(LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].InfoSide);
        mapButtonPlay.SetPosition();
    }

    public void HideButtonPlay()
    {
        mapButtonPlay.Hide();
    }

    /// <summary>
    /// Skipped while the map is inactive. Otherwise it also reparents the button under the info
    /// root and hands it the map camera before positioning.
    /// </summary>
    public void SetButtonPlayDefaultParams()
    {
        if (!GUIMapLevelsControllerNew.Instance.IsMapActive)
        {
            return;
        }

        mapButtonPlay.ConnectedToTransform = LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].CachedTransform;
        mapButtonPlay.transform.parent = NodesInfoRoot;
        mapButtonPlay.MainCamera = MapCameraControl.MainMapCamera;
        mapButtonPlay.CameraTransform = mapButtonPlay.MainCamera.transform;
        mapButtonPlay.GetOffset(LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].InfoSide);
        mapButtonPlay.SetPosition();
    }

    /// <summary>
    /// Returns null when no zone has that type.
    /// </summary>
    public GUIMapZoneController GetZoneWithType(NodeTypes type)
    {
        return ZoneControllers.Find(x => x.CurrentZoneType == type);
    }

    public void GateReached(GUIMapZoneController control, bool immediately)
    {
        StartCoroutine(GateReachedCoroutine(control, immediately));
    }

    public void SetFingerParams(Transform connectTo)
    {
    }

    /// <summary>
    /// Starts at 1 and adds the entry count of every zone numbered up to currentZone. With zones of
    /// 10, 12 and 8 entries and currentZone 2, the result is 1 + 10 + 12 = 23. This is the first
    /// level of zone 3.
    /// </summary>
    public int FirstNodeIndexAfterCurrentZone(int currentZone)
    {
        int FirstIndex = 1;
        for (int i = 0; i < ZoneControllers.Count; i++)
        {
            if (ZoneControllers[i].CurrentZone <= currentZone)
            {
                FirstIndex += NodesPerZone[i];
            }
        }
        return FirstIndex;
    }

    /// <summary>
    /// Runs only while the map is active. Synced reward flags are saved and then reloaded at
    /// levelEntries.Count length. Gates of zones below AvailableZone are opened. Each entry is
    /// rebuilt for one of three cases: the available node, an earlier node (or all nodes opened),
    /// or a later node.
    /// </summary>
    public void UpdateMapAfterSynch()
    {
        if (SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.IsMapActive)
        {
            if (OursParseData.FirstListReward.Count > 0 && collectedRewards != null)
            {
                for (int i = 0; i < OursParseData.FirstListReward.Count; i++)
                {
                    collectedRewards[i] = OursParseData.FirstListReward[i];
                }

                SingletonMonoBehaviour<Profile>.Instance.MapData.SaveRewardCollectedInfo(collectedRewards);
            }

            collectedRewards = SingletonMonoBehaviour<Profile>.Instance.MapData.LoadRewardCollectedInfo(levelEntries.Count);

            List<GUIMapZoneController> zoneCont =  ZoneControllers;

            for (int i = 0; i < zoneCont.Count; i++)
            {
                if(zoneCont[i].CurrentZone < SingletonMonoBehaviour<Profile>.Instance.AvailableZone)
                {
                    zoneCont[i].OpenGateAfterDataLoaded();
                }
            }

            for (int i = 0; i < LevelEntries.Count; i++)
            {
                // The available node gets its roads reset to their start, its node and keys
                // rebuilt, and its zone's lock idle effect hidden.
                if (LevelEntries[i].LevelNumber == SingletonMonoBehaviour<Profile>.Instance.AvailableNode)
                {
                    if (LevelEntries[i].IsUnlockedRoadOpened)
                    {
                        LevelEntries[i].IsUnlockedRoadOpened = false;
                        LevelEntries[i].RoadController.StartUnlockParams();
                    }

                    if (LevelEntries[i].IsRoadOpened)
                    {
                        LevelEntries[i].IsRoadOpened = false;
                        LevelEntries[i].RoadController.StartParams();
                    }

                    LevelEntries[i].DeleteNode();
                    LevelEntries[i].CreateNode();
                    LevelEntries[i].CreateKeys();
                    LevelEntries[i].UpdateKeys(SingletonMonoBehaviour<Profile>.Instance.MapData.GetNodeCompletedStarsForNode(i + 1));
                    HideLockIdleFx(GetZoneWithType(LevelEntries[i].NodeType));
                }
                else if (LevelEntries[i].LevelNumber < SingletonMonoBehaviour<Profile>.Instance.AvailableNode || GameSettings.IsAllNodesOnMapOpened)
                {
                    LevelEntries[i].IsUnlockedRoadOpened = true;
                    LevelEntries[i].RoadController.EndUnlockParams();

                    LevelEntries[i].IsRoadOpened = true;
                    LevelEntries[i].RoadController.EndParams();

                    LevelEntries[i].DeleteNode();
                    LevelEntries[i].CreateNode();
                    LevelEntries[i].CreateKeys();
                    LevelEntries[i].UpdateKeys(SingletonMonoBehaviour<Profile>.Instance.MapData.GetNodeCompletedStarsForNode(i + 1));
                }
                else
                {
                    if (LevelEntries[i].IsUnlockedRoadOpened)
                    {
                        LevelEntries[i].IsUnlockedRoadOpened = false;
                        LevelEntries[i].RoadController.StartUnlockParams();
                    }

                    if (LevelEntries[i].IsRoadOpened)
                    {
                        LevelEntries[i].IsRoadOpened = false;
                        LevelEntries[i].RoadController.StartParams();
                    }

                    LevelEntries[i].DeleteNode();
                    LevelEntries[i].CreateNode();
                    LevelEntries[i].DeleteKeys();
                }

                // An available node that already has stars shows its unlock road as finished.
                if (Profile.Instance.AvailableNode == LevelEntries[i].LevelNumber && SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars(i + 1) > 0)
                {
                    LevelEntries[i].IsUnlockedRoadOpened = true;
                    LevelEntries[i].RoadController.EndUnlockParams();
                }

                if (Profile.Instance.CurrentNode == LevelEntries[i].LevelNumber && LevelEntries[i].NeighbourInfo != null)
                {
                    LevelEntries[i].NeighbourInfo.gameObject.SetActive(false);
                }

                // An uncollected reward up to the available node is shown, except on the current
                // node, where it is hidden and the jump animation plays instead.
                if (!CollectedRewards[i] && LevelEntries[i].LevelNumber <= SingletonMonoBehaviour<Profile>.Instance.AvailableNode)
                {
                    if (SingletonMonoBehaviour<Profile>.Instance.CurrentNode != LevelEntries[i].LevelNumber)
                    {
                        if (LevelEntries[i].RewardTransform != null)
                        {
                            LevelEntries[i].IsRewardShown = true;
                        }
                    }
                    else
                    {
                        if (LevelEntries[i].RewardTransform != null)
                        {
                            LevelEntries[i].IsRewardShown = false;
                        }
                        LevelEntries[i].NodeAnimator.SetTrigger(GetJumpOnNodeTrigger());
                    }
                }
                else if (collectedRewards[i] && LevelEntries[i].LevelNumber <= SingletonMonoBehaviour<Profile>.Instance.AvailableNode || LevelEntries[i].LevelNumber > SingletonMonoBehaviour<Profile>.Instance.AvailableNode)
                {
                    LevelEntries[i].DeleteReward();
                }
            }

            ChangeCurrentSelectedEntry(
                Mathf.Max(0, SingletonMonoBehaviour<Profile>.Instance.CurrentNode - 1)
             );

            // The camera jumps to the current node's z. The true argument differs from
            // RecheckNodes, which passes false.
            MapCameraControl.SetNextPosition(LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].CachedTransform.localPosition.z, true);

            ForcedRecheckGates();
            ShowBuddyInWithTeleport();
            ChangeNodeIdlePosition();

            CanJumpToAnotherNode = true;

            UpdateButtonPlayConfig();
        }
    }

    public void OnMapStuffPositionChangeEvent()
    {
        if (OnMapStuffPositionChange != null)
        {
            OnMapStuffPositionChange();
        }
    }

    /// <summary>
    /// Removes the entry's reward object, sets the flag at that index and saves the whole list.
    /// </summary>
    public void FinishRewardCollection(int rewardNodePosition)
    {
        LevelEntries[rewardNodePosition].DeleteReward();
        collectedRewards[rewardNodePosition] = true;
        SingletonMonoBehaviour<Profile>.Instance.MapData.SaveRewardCollectedInfo(collectedRewards);
    }

    //------------------------------------------------------
    // Main methods
    //------------------------------------------------------

    private void EnableFingerOnGates(bool enable)
    {
        if (enable)
        {
            SetFingerParams(ZoneControllers[0].GateLock);
        }
        else
        {
            MapGateFinger.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// GetComponentsInChildren with a list fills it in place. Sorting by name fixes zone numbering,
    /// and because names compare character by character, "Zone10" sorts before "Zone2". Zone z gets
    /// number z + 1 and zonesType[z], and its entries are appended in order.
    /// </summary>
    private void ConnectNodes()
    {
        nodesPerZone = new List<int>();
        levelEntries.Clear();
        zoneControllers.Clear();
        zonesRoot.Clear();

        decorRoot.GetComponentsInChildren(zoneControllers);
        zoneControllers.Sort(new ZoneControllersComparer());
        for (int z = 0; z < zoneControllers.Count; z++)
        {
            nodesPerZone.Add(zoneControllers[z].ZoneEntries.Count);
            zoneControllers[z].CurrentZone = z + 1;
            zoneControllers[z].ZoneKing.KingOfZone = z + 1;
            zonesRoot.Add(zoneControllers[z].transform);
            zoneControllers[z].CurrentZoneType = zonesType[z];

            for (int l = 0; l < zoneControllers[z].ZoneEntries.Count; l++)
            {
                levelEntries.Add(zoneControllers[z].ZoneEntries[l]);
                zoneControllers[z].ZoneEntries[l].NodeType = zonesType[z];
            }
        }

        // The saved flags are loaded at a length equal to the total entry count.
        collectedRewards = SingletonMonoBehaviour<Profile>.Instance.MapData.LoadRewardCollectedInfo(levelEntries.Count);
    }

    /// <summary>
    /// Orders zones by GameObject name, ignoring case.
    /// </summary>
    public class ZoneControllersComparer : IComparer<GUIMapZoneController>
    {
        int IComparer<GUIMapZoneController>.Compare(GUIMapZoneController x, GUIMapZoneController y)
        {
            return (new System.Collections.CaseInsensitiveComparer()).Compare(x.name, y.name);
        }
    }

    private void GenerateRewards()
    {
        isRewardsCollected.Clear();
        for (int i = 0; i < levelEntries.Count; i++)
        {
            isRewardsCollected.Add(i, false);
        }
    }


    /// <summary>
    /// Levels are numbered from 1. Each entry subscribes to its predecessor's road events, removing
    /// each handler first so reinitializing does not duplicate it. The first entry listens to its
    /// own road.
    /// </summary>
    private void EnumerateLevels()
    {
        for (int i = 0; i < levelEntries.Count; i++)
        {
            GUILevelEntryNew curEntry = levelEntries[i];
            curEntry.LevelNumber = i + 1;

            if (i > 0)
            {
                levelEntries[i - 1].RoadController.RoadCompleteEvent -= curEntry.CreateAnimatedNodeWithType;
                levelEntries[i - 1].RoadController.RoadCompleteEvent += curEntry.CreateAnimatedNodeWithType;

                levelEntries[i - 1].RoadController.RewardSpawnEvent -= curEntry.DisplayReward;
                levelEntries[i - 1].RoadController.RewardSpawnEvent += curEntry.DisplayReward;

                levelEntries[i - 1].RoadController.NodeOpenedEvent -= curEntry.ChangeNodeToActiveWithAnimation;
                levelEntries[i - 1].RoadController.NodeOpenedEvent += curEntry.ChangeNodeToActiveWithAnimation;
                levelEntries[i - 1].RoadController.NodeOpenedEvent -= curEntry.CreateKeys;
                levelEntries[i - 1].RoadController.NodeOpenedEvent += curEntry.CreateKeys;
            }

            if (i == 0)
            {
                levelEntries[i].RoadController.NodeOpenedEvent -= curEntry.CheckFirstOpenedNode;
                levelEntries[i].RoadController.NodeOpenedEvent += curEntry.CheckFirstOpenedNode;
            }

            // An entry is activated now when its index is below AvailableNode, minus one when a
            // new node was just opened. With AvailableNode 4 and a new node opened, indices 0 to 2
            // activate and entry 3 waits for its road animation.
            if (SingletonMonoBehaviour<Profile>.Instance.AvailableNode - (SingletonMonoBehaviour<Profile>.Instance.MapData.IsNewNodeOpened ? 1 : 0) > i)
            {
                curEntry.ChangeNodeToActiveWithAnimation();
                curEntry.CreateKeys();
            }

            curEntry.onLevelSelected -= LevelSelected;
            curEntry.onLevelSelected += LevelSelected;
        }

        // Sets each entry's 1-based position within its zone and its zone number.
        for (int i = 0; i < zoneControllers.Count; i++)
        {
            for (int j = 0; j < zoneControllers[i].ZoneEntries.Count; j++)
            {
                zoneControllers[i].ZoneEntries[j].ZoneLevelNumber = j + 1;
                zoneControllers[i].ZoneEntries[j].ZoneNumber = i + 1;
            }
        }
    }

    /// <summary>
    /// Ignored while jumping is blocked. A click on the current node sends the buddy out. A click
    /// on another reachable node writes CurrentNode while jumping is still allowed, which
    /// HandleOnCurrentNodeChanged needs before starting NodeChange. A locked node plays its push
    /// animation at index levelNumber - 1.
    /// </summary>
    private void LevelSelected(int levelNumber)
    {
        if (CanJumpToAnotherNode)
        {
            SingletonMonoBehaviour<Profile>.Instance.JustStartGame = true;

            if (SingletonMonoBehaviour<Profile>.Instance.AvailableNode >= levelNumber)
            {
                SoundsManager.Play("NodeClick");

                if (OnNodeSelected != null)
                {
                    OnNodeSelected();
                }

                if (Profile.Instance.CurrentNode != levelNumber)
                {
                    Profile.Instance.CurrentNode = levelNumber;
                }
                else
                {
                    ShowBuddyOut();
                }

                CanJumpToAnotherNode = false;
            }
            else
            {
                levelEntries[levelNumber - 1].NodeAnimator.SetTrigger(NODE_PUSH_HASH);
                SoundsManager.Play("LockedNodeClick");
            }
        }
    }
    /// <summary>
    /// Starts a move only when jumping is allowed and blocks further jumps. The play button is
    /// repositioned in either case.
    /// </summary>
    private void HandleOnCurrentNodeChanged()
    {
        if (CanJumpToAnotherNode)
        {
            CanJumpToAnotherNode = false;
            StartCoroutine(NodeChange());
        }
        UpdateButtonPlayConfig();
    }

    /// <summary>
    /// Locks the scene, waits 0.3 seconds, then polls every 0.1 seconds while reward collection is
    /// pending. It unlocks the scene before running the callback.
    /// </summary>
    private IEnumerator TimeToCollectReward(Action onFinished)
    {
        UIManager.Instance.lockScene(true, true);
        yield return new WaitForSeconds(0.3f);
        while (IsTimeToCollectReward)
        {
            yield return new WaitForSeconds(0.1f);
        }
        UIManager.Instance.lockScene(false, false);
        if (onFinished != null)
        {
            onFinished();
        }
    }

    /// <summary>
    /// Must start while CurrentSelectedEntry is still the old node. After the 0.7-second disappear,
    /// the old node gets its reward and neighbour info back. The entry then switches to the
    /// profile's current node, whose reward and info are hidden before the buddy reappears. After
    /// 0.35 seconds the buddy goes to the lobby and touches are unblocked.
    /// </summary>
    private IEnumerator NodeChange()
    {
        if(OnNodeChangeWithBlockTouches != null)
        {
            OnNodeChangeWithBlockTouches(true);
        }

        currentSelectedEntry.ShowFXOnNode(BuddyTeleportInFx);
        currentSelectedEntry.NodeAnimator.SetTrigger(BUDDY_JUMP_FROM_NODE_HASH);
        buddyOnMap.BuddyDisappear();
        nodeIdleFx.gameObject.SetActive(false);
        yield return new WaitForSeconds(APPEAR_ANIM_TIME);
        if (CurrentSelectedEntry.RewardTransform != null)
        {
            CurrentSelectedEntry.IsRewardShown = true;
        }

        if (currentSelectedEntry.NeighbourInfo != null)
        {
            currentSelectedEntry.NeighbourInfo.gameObject.SetActive(true);
            currentSelectedEntry.NeighbourInfo.SetPosition();
        }

        CurrentSelectedEntry = levelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)];

        if (currentSelectedEntry.NeighbourInfo != null)
        {
            currentSelectedEntry.NeighbourInfo.gameObject.SetActive(false);
        }

        HideButtonPlay();

        if (CurrentSelectedEntry.RewardTransform != null)
        {
            CurrentSelectedEntry.IsRewardShown = false;
        }

        ChangeNodeIdlePosition();
        Teleport();
        ShowBuddyIn();
        FireOnMoveToLobby();
        yield return new WaitForSeconds(0.35f);
        MoveBuddyToLobby();

        if (OnNodeChangeWithBlockTouches != null)
        {
            OnNodeChangeWithBlockTouches(false);
        }
    }

    /// <summary>
    /// Plays the arrival effects and idle effect on the selected entry. It does not move the buddy,
    /// which Teleport does.
    /// </summary>
    public void ShowBuddyIn()
    {
        currentSelectedEntry.ShowFXOnNode(BuddyTeleportOutFx);

        buddyOnMap.BuddyAppear();

        currentSelectedEntry.NodeAnimator.SetTrigger(BUDDY_JUMP_ON_NODE_HASH);

        SoundsManager.Play("TeleportOnNode");
        nodeIdleFx.gameObject.SetActive(true);
    }

    private void FireOnMoveToLobby()
    {
        if (OnMoveToLobby != null)
        {
            OnMoveToLobby();
        }
    }

    public void ShowBuddyOut()
    {
        StartCoroutine(ShowBuddyOutCoroutine());
    }

    /// <summary>
    /// Same disappear sequence as NodeChange but without changing nodes. It goes to the lobby after
    /// 0.42 seconds.
    /// </summary>
    private IEnumerator ShowBuddyOutCoroutine()
    {
        currentSelectedEntry.ShowFXOnNode(BuddyTeleportInFx);
        currentSelectedEntry.NodeAnimator.SetTrigger(BUDDY_JUMP_FROM_NODE_HASH);
        buddyOnMap.BuddyDisappear();
        nodeIdleFx.gameObject.SetActive(false);
        FireOnMoveToLobby();
        yield return new WaitForSeconds(0.42f);
        MoveBuddyToLobby();
    }

    /// <summary>
    /// Parents the idle effect to the selected node at zero offset. It does nothing before any
    /// entry is selected.
    /// </summary>
    public void ChangeNodeIdlePosition()
    {
        if (currentSelectedEntry != null)
        {
            nodeIdleFx.transform.parent = currentSelectedEntry.CachedTransform;
            nodeIdleFx.transform.localPosition = Vector3.zero;
        }
    }

    public void HideLockIdleFx(GUIMapZoneController control)
    {
        control.GateLockIdleFx.gameObject.SetActive(false);
    }

    /// <summary>
    /// Skipped while the map is inactive. Also runs whenever the scoreboard changes, to rebuild
    /// each entry's info.
    /// </summary>
    private void CreateInfoForNodes()
    {
        if (!IsMapActive)
        {
            return;
        }

        foreach (var entry in levelEntries)
        {
            entry.CreateInfo();
            entry.UpdateInfoData();
        }
    }

    public void UpdateZoneKingsAvatars()
    {
        if(OnZoneKingsChanged != null)
        {
            OnZoneKingsChanged();
        }
    }

    public void UpdateUsersInfoAfterLogOut()
    {
        foreach (var entry in levelEntries)
        {
            entry.UpdateInfoData();
        }
    }

    /// <summary>
    /// Counts frame time instead of using WaitForSeconds. With gateReachedTime 1.5 at 60 frames per
    /// second, it waits about 90 frames. With immediately set, the lock effect shows in the first
    /// step.
    /// </summary>
    private IEnumerator GateReachedCoroutine(GUIMapZoneController control, bool immediately)
    {
        if (!immediately)
        {
            control.PlayReachedGateFx();
            float timer = 0F;
            while (timer < gateReachedTime)
            {
                yield return null;
                timer += Time.deltaTime;
            }
        }
        control.GateLockIdleFx.gameObject.SetActive(true);
    }

    /// <summary>
    /// AvailableNode is 1-based, so index AvailableNode - 2 is the node before it: AvailableNode 5
    /// reads level 4. Values below 2 yield float.MinValue.
    /// </summary>
    private float GetCameraPositionToSetAfterUnlockNode()
    {
        float cameraPos = float.MinValue;

        int lastNodeIndex = Profile.Instance.AvailableNode - 2;
        if (lastNodeIndex >= 0)
        {
            cameraPos = LevelEntries[lastNodeIndex].CachedTransform.localPosition.z;
        }

        return cameraPos;
    }

    /// <summary>
    /// Only raises OnMapOpen, without the decor and buddy work that ShowMap does.
    /// </summary>
    public void MapOpen()
    {
        if(OnMapOpen != null)
        {
            OnMapOpen();
        }
    }

    /// <summary>
    /// Only raises OnMapClose, without the scroll and shader changes that HideMap makes.
    /// </summary>
    public void MapClose()
    {
        if(OnMapClose != null)
        {
            OnMapClose();
        }
    }
}
