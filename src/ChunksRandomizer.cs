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
        List<ChunkResourceLink> canBeSpawnedChunks = new List<ChunkResourceLink>();
        foreach (var link in availableChunks)
        {
            if (LockedLevelContentManager.Instance.IsChunkLinkCanBeSpawned(link))
            {
                canBeSpawnedChunks.Add(link);
            }
        }

        // When no remaining chunk is allowed, the pool is refilled and used without the lock
        // check, so a locked chunk can be returned.
        if (canBeSpawnedChunks.Count == 0) // if chunks list is empty
        {
            availableChunks = new List<ChunkResourceLink>(originalChunks);
            canBeSpawnedChunks = availableChunks;
        }

        // RandomObject runs on a list that is empty when originalChunks is empty.
        ChunkResourceLink randomChunkLink = canBeSpawnedChunks.RandomObject();
        availableChunks.Remove(randomChunkLink);

        return randomChunkLink;
    }

    #endregion
}
