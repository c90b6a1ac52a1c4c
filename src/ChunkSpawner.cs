/*
 * Keeps a row of chunks along z ahead of the actor. On each GameManager place-new-chunks event,
 * while the game is running and spawning is on, it takes an asset from the chunks block registered
 * for mainChunkType. It loads that asset through a queue and places the instance at the end of the
 * last placed chunk. spawnedChunks holds placed chunks oldest first, and CurrentChunk tracks its
 * first entry. Update destroys the current chunk once the actor is far enough past its end. The
 * list is trimmed when Chunk.OnRemoveChunk reports a chunk. When enabled, chunk scale follows the
 * actor's speed and the skill component's reduction.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ChunkSpawner : MonoBehaviour
{
    #region Events

	public event Action<Chunk> OnChunkSpawned;
	public event Action OnCurrentChunkChanged;

    #endregion

    #region Constants

    private const int PRELOAD_CHUNK_COUNT = 1;
    /// <summary>
    /// Bounds for chunk scale in both the plain and the multiplied value.
    /// </summary>
    private const float CHUNK_SCALE_MIN = 1, CHUNK_SCALE_MAX = 2;

    #endregion

    #region Inspector Fields

    /// <summary>
    /// New chunks keep being placed while the end of the last chunk is below this z.
    /// </summary>
    [SerializeField]
    private float distance = 20;
    [SerializeField]
    private bool isSpawning;
    [SerializeField]
    private bool scaleChunks;
    /// <summary>
    /// When true, a copy of the asset is loaded on the spot; otherwise the asset loads
    /// asynchronously and waits in the queue.
    /// </summary>
    [SerializeField]
    private bool loadChunksSynchroniously;

    [HideInInspector]
    public string mainChunkType;

    #endregion

    public Chunk lastSpawnChunk;
    public Chunk currentChunk;

    private Vector3 duplicatesOffset;

    [SerializeField]
    protected ChunksBlock[] chunksBlocks = new ChunksBlock[1];
	/// <summary>
	/// Chunks in placement order. Index 0 is the one CurrentChunk follows.
	/// </summary>
	protected List<Chunk> spawnedChunks = new List<Chunk>(5);
	
    /// <summary>
    /// One block per chunk type. If a type appears twice, the first block wins.
    /// </summary>
    private Dictionary<string, ChunksBlock> chunksDictionary = new Dictionary<string, ChunksBlock>();
    private AssetQueue queue = new AssetQueue();

    #region Public Properties

	public Vector3 DuplicatesOffset
    {
        get { return duplicatesOffset; }
        set { duplicatesOffset = value; }
    }

    public List<Chunk> SpawnedChunks
    {
        get { return spawnedChunks; }
    }

    /// <summary>
    /// Where the next chunk starts: the last chunk's end raised by its height correction.
    /// Vector3.zero before anything has been placed.
    /// </summary>
    public Vector3 EndPositionLastSpawnChunk
    {
        get
        {
            if (lastSpawnChunk != null)
            {
                return lastSpawnChunk.EndPosition + Vector3.up * lastSpawnChunk.HeightCorrection;
            }
            else
            {
                return Vector3.zero;
            }
        }
    }

    public Chunk CurrentChunk
    {
        get
        {
            return currentChunk;
        }
        // OnCurrentChunkChanged fires only when the value changes to a non-null chunk, so clearing
        // to null raises nothing. The voiceover needs the new chunk to span z = 0.
        private set
        {
			Chunk tempChunk = currentChunk;
            currentChunk = value;
            if (currentChunk != tempChunk && currentChunk != null)
            {
                if(currentChunk.ShouldPlayCollectCoinsVoiceover && currentChunk.EndPosition.z > 0 && currentChunk.StartPosition.z < 0)
                {
                    VoiceoverManager.Instance.Play("collect-coins", false);
                }
				if(OnCurrentChunkChanged != null)
				{
					OnCurrentChunkChanged();
				}
            }
        }
    }

	public virtual bool IsSpawning
    {
        get { return isSpawning; }
        set { isSpawning = value; }
    }

	#endregion

    #region MonoBehaviour

	protected virtual void Awake()
    {
        InitializeChunksDictionary();
        // Removing first means this instance's handler is on the static event at most once.
        Chunk.OnRemoveChunk -= ChunkRemoved;
        Chunk.OnRemoveChunk += ChunkRemoved;
    }
	
	protected virtual void OnEnable()
	{
        GameManager.OnPlaceNewChunks += PlaceChunkIfNeeded;
	}
	
	protected virtual void OnDisable()
	{
        GameManager.OnPlaceNewChunks -= PlaceChunkIfNeeded;
	}

	protected virtual void OnDestroy()
	{
        Chunk.OnRemoveChunk -= ChunkRemoved;
	}

	protected virtual void Update()
	{
		if(CurrentChunk != null)
		{
            // While a tutorial is active, a fixed 100 is used in place of the chunk's own
            // distance.
            float distanceToPutInPool = TutorialManager.Instance.IsActive ? 100 : CurrentChunk.DistanceToPutInPool;
            // Example: a chunk ending at z 30 with distance 20 is destroyed once the actor passes
            // z 50.
            if (CurrentChunk.EndPosition.z + distanceToPutInPool < Actor.Instance.CachedTransform.position.z)
			{
				DestroyChunk(CurrentChunk);
			}
		}
	}

    #endregion

    #region Public Methods

	/// <summary>
	/// Makes the inserted chunk current even when index is not 0.
	/// </summary>
	public void InsertChunk(int index, Chunk chunk)
	{
		spawnedChunks.Insert(index, chunk);
		CurrentChunk = chunk;
	}

	public void ExcludeFromSpawner(Chunk chunk)
	{
		ChunkRemoved(chunk);
	}
	/// <summary>
	/// Returns null when the chunk is last in the list or is not in it.
	/// </summary>
	public Chunk GetChunkAfterChunk(Chunk chunk)
	{
		for(int i = 0; i < spawnedChunks.Count; i++)
		{
			if(spawnedChunks[i] == chunk && i + 1 < spawnedChunks.Count)
			{
				return spawnedChunks[i+1];
			}
		}
		return null;
	}

	/// <summary>
	/// Starting at 1 makes the first chunk, and any chunk not in the list, return null.
	/// </summary>
	public Chunk GetChunkBeforeChunk(Chunk chunk)
	{
		for(int i = 1; i < spawnedChunks.Count; i++)
		{
			if(spawnedChunks[i] == chunk)
			{
				return spawnedChunks[i-1];
			}
		}
		return null;
	}

	/// <summary>
	/// Falls back to the current chunk when nothing follows it.
	/// </summary>
	public Chunk GetChunkAfterCurrent()
	{
		Chunk chunk = GetChunkAfterChunk(CurrentChunk);
		return chunk != null ? chunk : CurrentChunk;
	}

	public void Reset()
	{
	}

    /// <summary>
    /// Also clears the queue and the last chunk, so the next placement starts from Vector3.zero.
    /// </summary>
    public void RemoveAllChunks()
	{
		for(int i = 0; i < spawnedChunks.Count; i++)
		{
			Chunk chunk = spawnedChunks[i];
			DestroyChunk(chunk);
		}
		spawnedChunks.Clear();
		queue.Clear();

        lastSpawnChunk = null;
	}


    /// <summary>
    /// Lays the chunks end to end again, starting from the first chunk's start plus offset. Each
    /// chunk is centred half its size ahead of the running point. Example: a start at z 0, an
    /// offset of z 10 and a size of 20 put the first chunk's centre at z 20.
    /// </summary>
    public void MoveChunksPositions(Vector3 offset)
    {
        Vector3 currentPosition;

        if (spawnedChunks.Count > 0)
        {
            currentPosition = spawnedChunks[0].StartPosition + offset;
        }
        else
        {
            currentPosition = Vector3.zero;
        }

        HashSet<tmBatchedInstance> batchedInstSet = new HashSet<tmBatchedInstance>();

        foreach (Chunk chunk in spawnedChunks)
        {
            // The old height is kept so that batched instances can be moved by the same vertical
            // change as their chunk.
            float oldHeight = chunk.CachedTransform.position.y;

            chunk.CachedTransform.position = currentPosition + Vector3.forward * chunk.ChunkSize * 0.5f;

            currentPosition = chunk.EndPosition + Vector3.up * chunk.HeightCorrection;

            tmBatchObject[] batchObjs = chunk.GetComponentsInChildren<tmBatchObject>();
            List<tmBatchedInstance> chunkInsts = new List<tmBatchedInstance>();
            foreach (var item in batchObjs)
            {
                if (item.BatchInstance != null && batchedInstSet.Contains(item.BatchInstance) == false)
                {
                    batchedInstSet.Add(item.BatchInstance);
                    chunkInsts.Add(item.BatchInstance);
                }
            }

            // Only instances first found in this chunk are shifted, each one once.
            foreach (var item in chunkInsts)
            {
                item.CachedTransform.position += Vector3.up * (chunk.CachedTransform.position.y - oldHeight);
            }

        }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Returns null for a type with no registered block.
    /// </summary>
    protected Asset NextChunk(string type)
    {
        var asset = (chunksDictionary.ContainsKey(type) ? chunksDictionary[type].GetChunk() : null);
        return asset;
    }

    public virtual void EnqueueChunk(string type)
	{
		Asset asset = NextChunk(type);
        if (asset != null)
        {
            if (loadChunksSynchroniously)
            {
                asset = asset.Copy();
                asset.Load();
            }
            else
            {
                asset.LoadAsync();
            }
            queue.Enqueue(asset);
        }
        else
        {
            // Logs the type when its block gives no asset, or when no block is registered for it.
            CustomDebug.LogError(type);
        }
    }

    public void PlaceChunk(Vector3 pos)
    {
        PlaceChunk(pos, mainChunkType);
    }

    public void PlaceChunk(Vector3 pos, string chunkType)
    {
        Asset asset = NextChunk(chunkType);
        PlaceChunk(asset, pos);
    }

    /// <summary>
    /// Loads the asset, takes its instance, and unloads before placing it. The instance is used as
    /// is, not cloned.
    /// </summary>
    public void PlaceChunk(Asset asset, Vector3 pos)
	{
        if (asset != null)
        {
            asset.Load();
            Chunk instance = asset.GetInstance() as Chunk;
            asset.Unload();
            PlaceChunk(pos, instance, false);
        }
	}

    public void PlaceChunk(Chunk chunk)
    {
        PlaceChunk(EndPositionLastSpawnChunk, chunk, true);
    }

    public void PlaceChunk(Vector3 initialPosition, Chunk nextChunkPrefab, bool isPrefab)
    {
        // A prefab is cloned through the object pool; otherwise the passed chunk itself is placed.
        Chunk chunk = isPrefab ? ObjectPoolHelper.Clone(nextChunkPrefab.gameObject, false, null).GetComponent<Chunk>() : nextChunkPrefab;

        PoolableObjectInfo poolableInfo = chunk.GetComponent<PoolableObjectInfo>();
        if (poolableInfo == null)
        {
            chunk.Pop();
        }

        chunk.CachedTransform.rotation = nextChunkPrefab.CachedTransform.rotation;

        // Example: speed scale 1.5, block multiplier 1.2 and skill reduction 0.2 give 1.5 × 1.0 =
        // 1.5, within the 1 to 2 clamp. A chunk with its own multiplier skips the skill reduction.
        // The lookup needs mainChunkType to be registered.
        if (scaleChunks)
        {
            float speedScale = Actor.Instance.SpeedController.SpeedScale;
            chunk.chunkScaleNonmultiplied = Mathf.Clamp(speedScale, CHUNK_SCALE_MIN, CHUNK_SCALE_MAX);

            float instanceMultiplier = chunksDictionary[mainChunkType].ChunkScale(nextChunkPrefab);
            float reductionMultiplier = chunk.UseOwnScaleMultiplier ? chunk.ScaleMultiplier : instanceMultiplier - GetComponent<ChunkScaleBySkill>().skillChunkScaleReduction;
            chunk.ChunkScale = Mathf.Clamp(speedScale * reductionMultiplier, CHUNK_SCALE_MIN, CHUNK_SCALE_MAX);

            chunk.description = "Chunk Scale : " + chunk.chunkScaleNonmultiplied.ToString("f3")
                              + "\nMultiplied Chunk Scale : " + chunk.ChunkScale.ToString("f3");
        }

		chunk.CachedTransform.parent = transform;
		// The chunk is moved forward by half its size from the start point.
		chunk.CachedTransform.position = initialPosition + Vector3.forward * 0.5f * chunk.ChunkSize;

        spawnedChunks.Add(chunk);
		FireOnChunkSpawned(chunk);

        lastSpawnChunk = chunk;

		if(spawnedChunks.Count > 0)
		{
			CurrentChunk = spawnedChunks[0];
		}
    }
	
	public string GetCurrentChunkName()
	{
    	return GetChunkNameAtDistance(0);
	}

	/// <summary>
	/// Both bounds are strict, so a distance exactly on a chunk edge matches no chunk. The first
	/// match in list order is returned.
	/// </summary>
	public Chunk GetChunkAtDistance(float distance)
	{
		foreach(Chunk chunk in spawnedChunks)
		{
            if (distance < chunk.EndPosition.z 
                && distance > chunk.StartPosition.z)
            {
                return chunk;
            }
		}
		return null;
	}

	public string GetChunkNameAtDistance(float distance)
	{
        Chunk chunk = GetChunkAtDistance(distance);
        return chunk != null ? chunk.name : string.Empty;
	}

    public ChunksBlock GetChunkBlock(string type)
    {
        if (chunksDictionary.ContainsKey(type))
        {
            return chunksDictionary[type];
        }
        return null;
    }

    /// <summary>
    /// Lists only the types whose block allows display in the debug menu.
    /// </summary>
    public List<string> GetChunksTypes()
    {
    	List<string> keys = new List<string>(chunksDictionary.Keys);

        foreach (var item in chunksDictionary)
        {
            if (item.Value.CanBeShowedInDebug == false)
            {
                keys.Remove(item.Key);
            }
        }

    	return keys;
	}

    #endregion

    #region Private Methods

	/// <summary>
	/// Does not touch spawnedChunks itself. Custom-created chunks return their prefab links to the
	/// components pool, cleared, before the GameObject is destroyed.
	/// </summary>
	private void DestroyChunk(Chunk chunk)
	{
        chunk.Push();

        if (chunk.IsCustomCreated)
        {
            ChunkPrefabLink[] links = chunk.GetComponentsInChildren<ChunkPrefabLink>();
            ComponentsPool pool = ComponentsPool.Instance;
            foreach (var link in links)
            {
                link.Clear();
                pool.Push<ChunkPrefabLink>(link);
            }
        }

        Destroy(chunk.gameObject);
	}


    /// <summary>
    /// Places at most one chunk per event. The queue is only topped up when it is empty.
    /// </summary>
    private void PlaceChunkIfNeeded()
    {
        if (GameStateMachine.Instance.CurrentState == GameState.IsRunning && isSpawning)
        {
            if (EndPositionLastSpawnChunk.z < distance)
            {
                if (queue.IsEmpty)
                {
                    EnqueueChunk(mainChunkType);
                }

                DequeueChunk();
            }
        }
    }

    /// <summary>
    /// If the queued asset is not ready yet, nothing is placed, and a later event tries again.
    /// </summary>
    protected virtual void DequeueChunk()
    {
        if (queue.IsReady)
        {
            Asset asset = queue.Dequeue();
            Chunk instance = asset.GetInstance() as Chunk;
            asset.Unload();
            if (instance != null)
            {
                PlaceChunk(EndPositionLastSpawnChunk, instance, false);
            }
        }
    }

	private void ChunkRemoved(Chunk chunk)
	{
		spawnedChunks.Remove(chunk);
		// After a removal, the oldest remaining chunk becomes current, or null if none is left.
		CurrentChunk = spawnedChunks.Count > 0 ? spawnedChunks[0] : null;
	}

    protected void InitializeChunksDictionary()
    {
        foreach (var chunksBlock in chunksBlocks)
        {
            if (chunksDictionary.ContainsKey(chunksBlock.ChunkType) == false)
            {
                chunksDictionary.Add(chunksBlock.ChunkType, chunksBlock);
            }
        }
    }

    private void FireOnChunkSpawned(Chunk spawnedChunk)
    {
        if (OnChunkSpawned != null)
        {
            OnChunkSpawned(spawnedChunk);
        }
    }

    #endregion
}
