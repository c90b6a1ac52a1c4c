/*
 * Keeps a ring of decor chunk instances under this transform and recycles them: once the front
 * chunk's local z drops below frontChunkEndPosition, Update sets a flag and LateUpdate moves that
 * chunk forward by the whole ring length and advances the front index. Activate builds the ring
 * from the spawner's chunk block, registers with the fog switch and sets fog from the last chunk
 * built. Deactivate destroys the chunks and resets the local position. While the game is running,
 * and on each full-hit event, the spawner's current chunk location is recorded so the next build
 * uses that location type.
 */
using UnityEngine;
public class DecorChunksScroller : MonoBehaviour
{
    private const string FINAL_CHUNK_NAME = "Final_Chunk";
	[SerializeField]
    int amountOfChunks;
    [SerializeField]
    float scrollSpeed;
    int frontChunkIndex;
    Chunk[] chunks;
    Transform cachedTransform;
    bool isActivated;
    bool isFrontChunkShouldBeScrolled;
    float frontChunkEndPosition;
    DecorLocationType lastDecorChunkType;

    /// <summary>
    /// Filled lazily by the DecorFogSwitch property and read back directly by
    /// DecorFogSwitchIfExist.
    /// </summary>
    DecorFogSwitch decorFogSwitch;

    private DecorChunkSpawner DecorChunkSpawner
    {
        get
        {
            return GameLayerController.Instance.decorChunkSpawner;
        }
    }


    private DecorFogSwitch DecorFogSwitch
    {
        // Looks on the main spawner first, then the alternate one; while neither has the component
        // the field stays null and both lookups repeat on every access.
        get
        {
            if (this.decorFogSwitch == null)
            {
                this.decorFogSwitch = GameLayerController.Instance.decorChunkSpawner.GetComponent<DecorFogSwitch>();
            }

            if (this.decorFogSwitch == null)
            {
                this.decorFogSwitch = GameLayerController.Instance.altDecorChunkSpawner.GetComponent<DecorFogSwitch>();
            }

            return this.decorFogSwitch;

        }
    }

    private DecorFogSwitch DecorFogSwitchIfExist
    {
        // Returns only the cached field, so OnDisable never triggers a component lookup.
        get
        {
            return this.decorFogSwitch;
        }
    }

    private Transform CachedTransform
    {
        get
        {
            if (this.cachedTransform == null)
            {
                this.cachedTransform = transform;
            }
            return this.cachedTransform;
        }
    }

    public bool IsActivated
    {
        get
        {
            return this.isActivated;
        }
        // Setting true takes effect only when chunks exist, so activation does nothing if
        // InitializeChunks built no chunks; setting false destroys the chunks and puts this
        // transform back at the local origin.
        private set
        {
            if (value)
            {
                if (this.chunks != null)
                {
                    this.isActivated = true;
                }
            }
            else
            {
                this.isActivated = false;
                this.ClearChunks();
                this.CachedTransform.localPosition = Vector3.zero;
            }
        }
    }

    public float ScrollSpeed { get { return this.scrollSpeed; } }


    private void OnEnable()
    {
        Actor.FullHitEvent += this.Actor_FullHitEvent;
    }

    private void OnDisable()
    {
        Actor.FullHitEvent -= this.Actor_FullHitEvent;

        DecorFogSwitch fogSwitch = this.DecorFogSwitchIfExist;

        if (fogSwitch != null)
        {
            fogSwitch.disableUpdateFog.Remove(this);
        }
    }

    private void Update()
    {
        if (this.IsActivated &&
            this.chunks != null)
        {
            // The recycle is only flagged here and done in LateUpdate, after every Update of the
            // frame has run.
            if (this.chunks[this.frontChunkIndex].CachedTransform.localPosition.z < this.frontChunkEndPosition &&
                this.isFrontChunkShouldBeScrolled == false)
            {
                this.isFrontChunkShouldBeScrolled = true;
            }
        }

        // Runs whether or not the scroller is activated, moving every chunk along world -x while
        // the game-over render asks for it.
        if (BuddyGameOverRenderControl.Instance != null && BuddyGameOverRenderControl.Instance.IsDecorShouldBeScrolled && this.chunks != null)
        {
            for (int i = 0; i < this.chunks.Length; i++)
            {
                Chunk chunk = this.chunks[i];
                chunk.CachedTransform.position -= Vector3.right * BuddyGameOverRenderControl.Instance.ScrollSpeed * Time.deltaTime;
            }
        }

        // Keeps lastDecorChunkType current so the next InitializeChunks builds chunks of the same
        // location type.
        if (GameStateMachine.Instance.CurrentState == GameState.IsRunning)
        {
            this.SaveLastDecorChunkPath();
        }
    }

    private void LateUpdate()
    {
        if (this.isFrontChunkShouldBeScrolled)
        {
            this.ScrollFrontChunk();
            this.isFrontChunkShouldBeScrolled = false;
        }
    }

    public void Activate(bool isScrollEnabled)
    {
        // Chunks are built even when scrolling is off; they then stay in place and IsActivated
        // stays false.
        this.InitializeChunks();

        if (isScrollEnabled)
        {
            this.IsActivated = true;
        }
    }

    public void Deactivate()
    {
        this.IsActivated = false;
    }

    private void InitializeChunks()
    {
        // Falls back to the spawner's current location only if no type has been recorded yet.
        if (this.lastDecorChunkType == DecorLocationType.None && this.DecorChunkSpawner.DecorChunksBlock.CurrentLocation != null)
        {
            lastDecorChunkType = this.DecorChunkSpawner.DecorChunksBlock.CurrentLocation.LocationType;
        }

        // With zero chunks or no location type nothing is built and chunks stays null.
        if (this.amountOfChunks > 0 && this.lastDecorChunkType != DecorLocationType.None)
        {
            this.chunks = new Chunk[amountOfChunks];

            Chunk chunk = null;

            // After the loop, chunk holds the last instance, which is what SetFog receives.
            for (int i = 0; i < this.amountOfChunks; i++)
            {
                AssetLink link = this.DecorChunkSpawner.DecorChunksBlock.GetChunkExceptDisabledToSpawnFirst();

                link.Load();
                chunk = link.GetInstance() as Chunk;
                link.Unload();
                chunk.CachedTransform.parent = this.CachedTransform;
                chunk.CachedTransform.localRotation = Quaternion.identity;
                chunk.CachedTransform.localScale = Vector3.one;
                // Puts chunk amountOfChunks − 2 at z 0; for example, 4 chunks of size 10 sit at
                // −20, −10, 0 and 10.
                chunk.CachedTransform.localPosition = new Vector3(0, 0, (i - this.amountOfChunks + 2) * chunk.ChunkSize);
                this.chunks[i] = chunk;

                tmBatchObject[] batchObjects = chunk.GetComponentsInChildren<tmBatchObject>(true);

                foreach (var item in batchObjects)
                {
                    item.BatchingType = tmBatchingType.None;
                }
            }

            // This registration is removed again in ClearChunks and OnDisable.
            this.DecorFogSwitch.disableUpdateFog.Add(this);
            this.DecorFogSwitch.SetFog(chunk);

            // With that example the end position is −20 − 10 = −30; it is set only here, from the
            // first chunk.
            this.frontChunkEndPosition = this.chunks[0].CachedTransform.localPosition.z - this.chunks[0].ChunkSize;
            this.frontChunkIndex = 0;
        }
    }

    private void ClearChunks()
    {
        if (this.chunks != null)
        {
            for (int i = 0; i < this.chunks.Length; i++)
            {
                Chunk chunk = chunks[i];
                chunk.Push();
                Destroy(chunk.gameObject);
            }

            this.chunks = null;
            this.DecorFogSwitch.disableUpdateFog.Remove(this);
        }
    }

    private void ScrollFrontChunk()
    {
        Chunk frontChunk = this.chunks[this.frontChunkIndex];
        // Toggling the object off and on around the move makes its components run OnDisable and
        // OnEnable.
        frontChunk.gameObject.SetActive(false);
        // Jumps the chunk forward by chunks.Length times its own ChunkSize: 4 × 10 = 40, so a
        // chunk at −30 lands at 10.
        frontChunk.CachedTransform.localPosition += new Vector3(0, 0, this.chunks.Length * frontChunk.ChunkSize);
        frontChunk.gameObject.SetActive(true);
        // Wraps the front index: with 4 chunks, index 3 goes back to 0.
        this.frontChunkIndex = (this.frontChunkIndex + 1) % this.chunks.Length;
    }

    public void SaveLastDecorChunkPath()
    {
        // Final locations are skipped so the recorded type stays a regular location.
        if (DecorChunkSpawner.currentChunk != null && DecorChunkSpawner.currentChunk.Location != DecorLocationType.Final)
        {
            lastDecorChunkType = DecorChunkSpawner.currentChunk.Location;
        }
    }

    #region Actor Events

    private void Actor_FullHitEvent()
    {
        SaveLastDecorChunkPath();
    }

    #endregion
}
