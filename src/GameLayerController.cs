using System;
using UnityEngine;
using tmUnity;

public class GameLayerController : SingletonMonoBehaviour <GameLayerController> {
	
	public const float DEFAULT_GROUND_HEIGHT 							= 0.0f; //  height of the base ground
	private const float TIME_TO_WAIT_BEGORE_CHECK_BUDDY_LANDED 			= 0.1f; //  time buddy can't be consider landed on the ground
	private const float SPACE_AFTER_HEIGHT_UP_CHUNK						= 12.0f; //  size of space after a hight up chunk. Prevents coins entering into the wall after a character.

	private const string DEFAULT_FLOOR_CHUNK_SPAWNER_TYPE				= "Final";// default spawn type for floor spawner 
	private const string SECOND_FLOOR_CHUNKS_BLOCK                      = "SecondFloor";// second floor to spawn components needed when immediate change of ground (JumperGround)

	public ChunkSpawner floorChunkSpawner; 					        // ObstacleChunks that spawns - obstacles on ground
	public DecorChunkSpawner decorChunkSpawner; 			        // the decor spawner
	public ChunkSpawner coinChunkSpawner;						    // powerup chunks that spawns - coins, powerups on ground
	public DecorChunkSpawner altDecorChunkSpawner;                  // second decor spawner, becomes the main one after switching
	[SerializeField][ResourceLink]
	private ChunkLink introDecorChunk;						        // intro chunks for the decors			
	[SerializeField][ResourceLink]
	private ChunkResourceLink staticIntroDecorChunk;				// intro chunks for the decors			
	[SerializeField]
	private Chunk headstartEndChunk; 								// chunk to end chunksspawining at Start Headstart
	[SerializeField]
	private Chunk emptyJointChunk;	
												                    // the "empty" chunk
	[SerializeField]
	private ChunkSpawner portalChunksSpawner;					    // chunks will spawned when titan in doorway
	[SerializeField]
	private Collider globalGroundCollider;						    // builder's chunks height rays didn't find ground to set, so use the global

	private Vector3 initialPosition;
	private DecorLocationType currentLocationType;
    private float currentGroundHeight;

	private bool isWaitingForPlayerLand;
	
	private Transform cachedTransform;
	
	public string HeadStartEndChunkName				                // used for create road against title for tutorial
	{
		get 
		{
			return headstartEndChunk.name;
		}
	}
	
	public DecorLocationType NewLocationType
	{
		get;set;
	}
	

	public float CurrentGroundHeight
	{
		get 
		{
			return currentGroundHeight;
		}
		set
		{
			currentGroundHeight = value;
		}

	}

	public DecorLocationType CurrentLocationType
	{
		get { return currentLocationType; }
		
		set
		{
			// The event fires only when the value actually changes.
			if (currentLocationType != value)
			{
				currentLocationType = value;
				DecorChanged();
			}
		}
	}

	public Transform CachedTransform
	{
		get 
		{
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}

	public Chunk EmptyJointChunk
	{
		get
		{
			return emptyJointChunk;
		}
	}

	public Chunk CurrentFloorChunk
	{
		get 
		{
			Chunk currentChunk;
			// The current floor is read from the spawner that is running, checked in the order
			// floor, coin, portal; portal is the fallback even if it is idle.
			if (floorChunkSpawner.IsSpawning)
				currentChunk = floorChunkSpawner.CurrentChunk;
			else if (coinChunkSpawner.IsSpawning)
				currentChunk = coinChunkSpawner.CurrentChunk;
			else
				currentChunk = portalChunksSpawner.CurrentChunk;
			return currentChunk;
		}
	}

	public ChunkSpawner PortalChunkSpawner
	{
		get 
		{
			return portalChunksSpawner;
		}
	}

    public Collider GlobalGroundCollider
	{
		get 
		{
			return globalGroundCollider;
		}
	}
	
	/// <summary>
	/// Awake sets the default ground height and floor type before other objects read them.
	/// </summary>
	protected override void Awake()								// lets awake GameLayerController before Actor
	{
		base.Awake();
        CurrentGroundHeight = DEFAULT_GROUND_HEIGHT;
		floorChunkSpawner.mainChunkType = DEFAULT_FLOOR_CHUNK_SPAWNER_TYPE;
	}
	
	private void OnEnable()
	{	
		Actor.ResetToStartEvent 			+= Reset;
		Portal.OnEnterInPortal				+= Portal_OnEnterInPortal;
		Portal.OnExitFromPortal				+= Portal_OnExitFromPortal;
		GUIMapLevelsControllerNew.OnMapOpen += Handler_GUIMapLevelsControllerNew_OnMapOpen;
		GUIMapLevelsControllerNew.OnMoveToLobby 	+= Handler_LoadIntro;
		OpenScreen.OnStoreWillOpenAfterMap          += Handler_LoadIntro;
		GUIChallengeScreenControl.OnChallengeScreenWillOpen += Handler_LoadIntro;
	}

	private void OnDisable()
	{
		Actor.ResetToStartEvent 				-= Reset;
		Portal.OnEnterInPortal					-= Portal_OnEnterInPortal;
		Portal.OnExitFromPortal					-= Portal_OnExitFromPortal;
		GUIMapLevelsControllerNew.OnMapOpen 	-= Handler_GUIMapLevelsControllerNew_OnMapOpen;
		GUIMapLevelsControllerNew.OnMoveToLobby -= Handler_LoadIntro;
		OpenScreen.OnStoreWillOpenAfterMap      -= Handler_LoadIntro;
		GUIChallengeScreenControl.OnChallengeScreenWillOpen -= Handler_LoadIntro;
	}

    public static event Action OnDecorChanged;

    //start spawn collectables
    public void StartSpawnCoins()
    {
        // The floor stops and is cleared before the coin spawner begins with an Empty chunk, so
        // the two spawners never run together.
        floorChunkSpawner.IsSpawning = false;
        floorChunkSpawner.RemoveAllChunks();
        floorChunkSpawner.Reset();
        coinChunkSpawner.EnqueueChunk("Empty");
        coinChunkSpawner.IsSpawning = true;
    }

    //stop spawn coins and prepare to new Floor
    public void StopSpawnCoins()
    {
        // The headstart end chunk closes the coin run, and the floor resumes at the coin spawner's
        // last end position.
        coinChunkSpawner.PlaceChunk(headstartEndChunk);
        coinChunkSpawner.IsSpawning = false;
        floorChunkSpawner.PlaceChunk(coinChunkSpawner.EndPositionLastSpawnChunk);
        floorChunkSpawner.IsSpawning = true;
    }

    //stop Headstart coin
    public void HeadstartStoped()
    {
        coinChunkSpawner.IsSpawning = false;
        floorChunkSpawner.IsSpawning = true;
    }

    public void Reset()
	{
		Reset(false);
	}

	// Initial Load or After respawn
	// Set all Chunks of stage place for first time
	// Set Empty Chunk to first of Second Trigger
	public void Reset(bool ignoreCreateInroChunk)
	{
		CurrentGroundHeight = DEFAULT_GROUND_HEIGHT;

		// Ready globalGroundCollider
		globalGroundCollider.enabled = true;

		// With no floor spawner the other spawners are left untouched, but the height is still
		// reset.
		if(floorChunkSpawner!=null)
		{
            //remove obj and release bloks
			floorChunkSpawner.RemoveAllChunks();
			decorChunkSpawner.RemoveAllChunks();
			coinChunkSpawner.RemoveAllChunks();
			altDecorChunkSpawner.RemoveAllChunks();
			portalChunksSpawner.RemoveAllChunks();
			
			// Clears space between spawner and current spawn chunk
			floorChunkSpawner.Reset(); 
			decorChunkSpawner.Reset(); 
			coinChunkSpawner.Reset(); 
			altDecorChunkSpawner.Reset(); 
			portalChunksSpawner.Reset();
			
			// Disabled the spawn for portal and altDecor
			portalChunksSpawner.IsSpawning = false;
			altDecorChunkSpawner.IsSpawning = false;
			
			// Enable the spawn for floor and decor = It running
			floorChunkSpawner.IsSpawning = true;
			decorChunkSpawner.IsSpawning = true;
			
			// Opening the map passes true, so the intro chunk is skipped there; the restart and
			// lobby handlers use false.
			if (!ignoreCreateInroChunk)
			{
				CreateIntroChunk(); 
			}

            // enqueue the first floor chunks
			if(SingletonMonoBehaviour<TutorialManager>.Instance.IsActive)
			{
				ChunksBlock chunksBlock = floorChunkSpawner.GetChunkBlock("Tutorial");
				int enqueCnt = chunksBlock.TotalChunks;
				while(enqueCnt-- > 0)
				{
					floorChunkSpawner.EnqueueChunk("Tutorial");
				}
			}
			else
			{
				floorChunkSpawner.EnqueueChunk("Start"); 
			}
		}

		// reset ground height
		ResetHeight();

	}
	
	// Resurrect (Retry)
	// Clear, Recreate the Ground Chunk
	public void Resurrect()
	{
		// Only decor whose ground changed is removed; the floor is rebuilt from an Empty chunk.
		decorChunkSpawner.RemoveChunksIfGroundChanged();
		
		floorChunkSpawner.RemoveAllChunks();
		floorChunkSpawner.EnqueueChunk("Empty");
		floorChunkSpawner.IsSpawning = true;
		altDecorChunkSpawner.IsSpawning = false;
		altDecorChunkSpawner.RemoveAllChunks();
		portalChunksSpawner.IsSpawning = false;
		portalChunksSpawner.RemoveAllChunks();
		portalChunksSpawner.Reset();
		
		globalGroundCollider.enabled = true;
		
		ResetHeight(true);
		
		// Non-static batched decor is marked as modified so its meshes are rebuilt after the
		// ground reset; static batches are left alone.
		foreach (var decorChunk in decorChunkSpawner.SpawnedChunks)
		{
			var decorObjects = decorChunk.GetComponentsInChildren<tmBatchObject>();
			foreach (var decorObject in decorObjects)
			{
				if (decorObject.BatchingType != tmBatchingType.Static)
				{
					decorObject.MarkMeshModified();
				}
			}
		}
	}
	
    // Create JointChunk, 점프후 착지하는 층이 바뀌었을때 spawner만 바뀌고 obstacle은 바뀌지 않은 spawner의 점프바닥 없어서 재생성
	public void SynchronizeDecorAndGameChunks(float chunkSize, Chunk chunk)
	{
		//check if chunk was obstacle chunk, which change ground 
		HeightTransitionChunkData heightTransitionData = chunk.GetComponent<HeightTransitionChunkData>();
		if (heightTransitionData == null)
		{
			CustomDebug.LogWarning("GameLayerController: No HeightTransitionChunkData found on chunk!");
			// A default component is added so the fields below can be read; its default values
			// decide the spacing.
			heightTransitionData = chunk.gameObject.AddComponent<HeightTransitionChunkData>();
		}
		
		float lastDecorChunkEndPositionZ = decorChunkSpawner.EndPositionLastSpawnChunk.z;
		float lastFloorChunkEndPositionZ = floorChunkSpawner.EndPositionLastSpawnChunk.z;
		float secondFloorChunksBlockSize = 0.0f;
		
		if (heightTransitionData.needSpawnJumpers)
		{
			// size of the second floor block
			SecondFloorChunksBlock secondfloor = floorChunkSpawner.GetChunkBlock(SECOND_FLOOR_CHUNKS_BLOCK) as SecondFloorChunksBlock;
			if (secondfloor != null)
			{
				secondFloorChunksBlockSize = secondfloor.NextChunkSize + heightTransitionData.jumpersOffset;
			}
		}
		
		//spawn empty floor chunk to have enough space for obstacles
		if (heightTransitionData.preChunkSpaceForObstacles > 0 && lastDecorChunkEndPositionZ + heightTransitionData.preChunkSpaceForObstacles > lastFloorChunkEndPositionZ)
		{
			floorChunkSpawner.PlaceChunk(floorChunkSpawner.EndPositionLastSpawnChunk);
			lastFloorChunkEndPositionZ = floorChunkSpawner.EndPositionLastSpawnChunk.z;
		}
			
		// Adds decor chunks until the decor end is no more than preChunkSpaceForObstacles behind
		// the floor end, so the joint size below never goes negative from a decor shortfall.
		while (lastFloorChunkEndPositionZ > lastDecorChunkEndPositionZ + heightTransitionData.preChunkSpaceForObstacles)
		{
			AssetLink assetLink = decorChunkSpawner.DecorChunksBlock.PrevChunk;
			if (assetLink != null)
			{
				decorChunkSpawner.PlaceChunk(assetLink, decorChunkSpawner.EndPositionLastSpawnChunk);
			}
			else
			{	
				decorChunkSpawner.PlaceChunk(decorChunkSpawner.EndPositionLastSpawnChunk);
			}
			
			lastDecorChunkEndPositionZ = decorChunkSpawner.EndPositionLastSpawnChunk.z;
		}

		//emptyJoint size is filling space between decor and floor
        emptyJointChunk.HeightCorrection = chunk.HeightCorrection;
        // The joint fills the gap so the floor catches up with the decor, then adds the chunk's
        // own size and subtracts the second-floor block and the after-space. Example: decor end
        // 50, floor end 40, chunkSize 10, second floor 6, after-space 2 gives 10 + 10 - 6 - 2 =
        // 12.
        emptyJointChunk.ChunkSize = (lastDecorChunkEndPositionZ - lastFloorChunkEndPositionZ) + chunkSize - secondFloorChunksBlockSize - heightTransitionData.afterChunkSpaceForObstacles;

        //spawn joint for current Floor
        floorChunkSpawner.PlaceChunk(emptyJointChunk);

        // new floor to set correct controller height
        if (secondFloorChunksBlockSize > float.Epsilon)
		{
			Vector3 placePos = floorChunkSpawner.EndPositionLastSpawnChunk;
			// The second floor is lowered by the chunk's height correction so that it lines up
			// with the new ground level.
			placePos.y -= chunk.HeightCorrection;
			floorChunkSpawner.PlaceChunk(placePos, SECOND_FLOOR_CHUNKS_BLOCK);

			// The trailing joint keeps coins out of the wall after the height-up chunk.
			emptyJointChunk.ChunkSize = (heightTransitionData.jumpersOffset + SPACE_AFTER_HEIGHT_UP_CHUNK);
			floorChunkSpawner.PlaceChunk(emptyJointChunk);
		}
	}

	public void ResetHeight(bool afterResurrect= false)
	{
        CurrentGroundHeight = DEFAULT_GROUND_HEIGHT;
		// The reset event is raised only on resurrect; the plain reset just sets the height back.
		if (afterResurrect)
		{
			if (OnResetGroundHeight != null)
				OnResetGroundHeight();
		}
	}
	
	public static event Action OnResetGroundHeight;
	
	public void SwtichToMainDecorSpawner()
	{
		altDecorChunkSpawner.IsSpawning = false;
		altDecorChunkSpawner.RemoveAllChunks();
		
		floorChunkSpawner.IsSpawning = true;
	}
	
	public void SwitchToAlternativeDecorSpawner()
	{
		Chunk chunkAfterCurrent = decorChunkSpawner.GetChunkAfterCurrent();
		// insert current chunk and next chunk to alternative spawner
		altDecorChunkSpawner.InsertChunk(0, decorChunkSpawner.CurrentChunk);
		decorChunkSpawner.ExcludeFromSpawner(decorChunkSpawner.CurrentChunk);
		altDecorChunkSpawner.InsertChunk(1, chunkAfterCurrent);
		decorChunkSpawner.ExcludeFromSpawner(chunkAfterCurrent);
		
		// switch altDecorChunkSpawner as main
		var tmpDecorChunkSpawner = decorChunkSpawner;
		decorChunkSpawner = altDecorChunkSpawner;
		altDecorChunkSpawner = tmpDecorChunkSpawner;
		
		altDecorChunkSpawner.IsSpawning = false;
		altDecorChunkSpawner.RemoveAllChunks();
		altDecorChunkSpawner.DecorChunksBlock.enabled = false;
		decorChunkSpawner.DecorChunksBlock.enabled = true;
		decorChunkSpawner.PlaceChunk(decorChunkSpawner.EndPositionLastSpawnChunk);
		decorChunkSpawner.EnqueueChunk(decorChunkSpawner.mainChunkType);
		decorChunkSpawner.IsSpawning = true;
		
		// add jointChunk if one needed
		emptyJointChunk.HeightCorrection = -2.0f * Mathf.Abs(decorChunkSpawner.DecorChunksBlock.LocationsCrossJoint.HeightCorrection);
		emptyJointChunk.ChunkSize = 1;
		floorChunkSpawner.PlaceChunk(emptyJointChunk);
	}
	
	private void Handler_GUIMapLevelsControllerNew_OnMapOpen()
	{
		Reset(true);
	}
	
	private void Handler_LoadIntro()
	{
		Reset();
	}
	
	private void CreateIntroChunk()
	{
		Chunk chunk = (ScriptableSingleton<tmSettings>.Instance.ForceStaticGeometry) ? staticIntroDecorChunk.Pick<Chunk>(true) : introDecorChunk.Pick<Chunk>(true); 
		if (chunk != null)
		{ 
            // so that titan player running location is zero
			decorChunkSpawner.PlaceChunk((Vector3.zero - Vector3.forward * chunk.ChunkSize) * 0.5f, chunk, true);
		}
	}
		
	private void Portal_OnEnterInPortal(DecorLocation targetLocation)
	{
		StartSpawnPortalChunks(targetLocation);
	}
	
	private void Portal_OnExitFromPortal()
	{
		StopSpawnPortalChunks();
	}
	
	private void StartSpawnPortalChunks(DecorLocation targetLocation)
	{
		SingletonMonoBehaviour <FullScreenFXManager>.Instance.PlayRainbowFx();
		
		floorChunkSpawner.IsSpawning = false;
		floorChunkSpawner.RemoveAllChunks();
		floorChunkSpawner.Reset();
		// The location is saved before the decor is cleared, and RestoreLocation on portal exit
		// brings it back.
		decorChunkSpawner.DecorChunksBlock.SaveLocation(targetLocation);
		decorChunkSpawner.RemoveAllChunks();
		portalChunksSpawner.EnqueueChunk("Empty");
		portalChunksSpawner.IsSpawning = true;
	}
	
	private void StopSpawnPortalChunks()
	{
		SingletonMonoBehaviour <FullScreenFXManager>.Instance.PlayRainbowFx();
		
		portalChunksSpawner.IsSpawning = false;
		portalChunksSpawner.RemoveAllChunks();
		portalChunksSpawner.Reset();
		decorChunkSpawner.DecorChunksBlock.RestoreLocation();
		decorChunkSpawner.RemoveAllChunks();
		floorChunkSpawner.EnqueueChunk("Empty");
		floorChunkSpawner.IsSpawning = true;
	}
	
	private void DecorChanged()
	{
		if (OnDecorChanged != null)
		{
			OnDecorChanged();
		}
	}
}
