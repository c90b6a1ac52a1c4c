using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out chunks without repeating until the pool is used up, then refills.
/// </summary>
public class ChunksRandomizer
{
    #region Private Fields

    private List<ChunkResourceLink> originalChunks = new List<ChunkResourceLink>();
    private List<ChunkResourceLink> availableChunks = new List<ChunkResourceLink>();

    #endregion
    
    #region Public Proeprties

    public List<ChunkResourceLink> OriginalChunks
    {
        get { return originalChunks; }
    }

    #endregion

    #region Constructor

    public ChunksRandomizer(List<ChunkResourceLink> originalChunksParam)
    {
        originalChunks = originalChunksParam;
        availableChunks = new List<ChunkResourceLink>(originalChunks);
    }

    #endregion

    #region Public Methods

    public ChunkResourceLink GetChunk()
    {
        List<ChunkResourceLink> canBeSpawnedChunks = availableChunks.FindAll(LockedLevelContentManager.Instance.IsChunkLinkCanBeSpawned);

        // When no remaining chunk is allowed, the pool is refilled and filtered by the lock
        // check again; only if every chunk is locked is the whole pool used.
        if (canBeSpawnedChunks.Count == 0) // if chunks list is empty
        {
            availableChunks = new List<ChunkResourceLink>(originalChunks);
            canBeSpawnedChunks = availableChunks.FindAll(LockedLevelContentManager.Instance.IsChunkLinkCanBeSpawned);
            if (canBeSpawnedChunks.Count == 0)
                canBeSpawnedChunks = availableChunks;
        }

        // RandomObject runs on a list that is empty when originalChunks is empty.
        ChunkResourceLink randomChunkLink = canBeSpawnedChunks.RandomObject();
        availableChunks.Remove(randomChunkLink);

        return randomChunkLink;
    }

    #endregion
}
