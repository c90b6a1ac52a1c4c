/*
 * Offers a fixed set of chunks once, after the first-launch flow. When that flow starts, the chunk
 * names are resolved to links from blocksData and spawning opens. When the flow is done, the
 * actor's full-hit and reset-to-start events are subscribed, and either of them drops the
 * subscription and closes spawning. GetChunksToSpawn hands out the list and closes spawning at the
 * same time. The first-launch events are heard only while the component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class SpawnerAfterFirstLaunch : ChunkBlockSpawner
{
    #region Static Events

    public static event Action OnSpawnerAfterFirstLaunchDone;

    #endregion

    [SerializeField]
    private string[] chunkNames;

    private bool isSubscribedForEvents;

    /// <summary>
    /// Dropping the subscription also closes the spawn window, so after the first-launch
    /// flow ends no further chunks are offered until the start event reopens it.
    /// </summary>
    private bool IsSubscribedForEvents
    {
        get { return isSubscribedForEvents; }
        set
        {
            // The guard means each actor handler is added or removed once, however often the value
            // is set.
            if (isSubscribedForEvents != value)
            {
                isSubscribedForEvents = value;
                // Can only clear the flag; setting the property to true leaves spawning as it was.
                canSpawnChunks = canSpawnChunks && value;

                if (value == true)
                {
                    Actor.FullHitEvent += UnsubscribeFromEvents;
                    Actor.ResetToStartEvent += UnsubscribeFromEvents;
                }
                else
                {
                    Actor.FullHitEvent -= UnsubscribeFromEvents;
                    Actor.ResetToStartEvent -= UnsubscribeFromEvents;
                }
            }
        }
    }

    private bool canSpawnChunks;
    private List<ChunkSpawnInfo> chunkInfoToSpawn = new List<ChunkSpawnInfo>();

    #region Propeties

    public override bool CanSpawnChunks
    {
        get
        {
            return canSpawnChunks;
        }
    }


    #endregion

    #region MonoBehaviour

    private void OnEnable()
    {
        FirstLaunchSpawner.OnFirstLaunchStart += FirstLaunchSpawner_OnFirstLaunchStart;
        FirstLaunchSpawner.OnFirstLaunchDone += FirstLaunchSpawner_OnFirstLaunchDone;
    }

    private void OnDisable()
    {
        FirstLaunchSpawner.OnFirstLaunchStart -= FirstLaunchSpawner_OnFirstLaunchStart;
        FirstLaunchSpawner.OnFirstLaunchDone -= FirstLaunchSpawner_OnFirstLaunchDone;
    }

    #endregion

    #region Override ChunkBlockSpawner

    /// <summary>
    /// Returns the same list instance that InitializeParameters clears and refills, so a caller
    /// holding it sees the next refill.
    /// </summary>
    public override List<ChunkSpawnInfo> GetChunksToSpawn()
    {
        IsSubscribedForEvents = false;
        canSpawnChunks = false;
        return chunkInfoToSpawn;
    }

    /// <summary>
    /// Nothing to reset; the chunk list is rebuilt each time the first-launch flow starts.
    /// </summary>
    public override void ForseResetProgress()
    {
    }

    #endregion

    #region Event Handlers

    private void FirstLaunchSpawner_OnFirstLaunchStart()
    {
        // Spawning opens when the inspector or the resource manager names chunks; the resource
        // manager is asked here only when the inspector names none, and InitializeParameters
        // takes its saved names wherever it has them.
        if (chunkNames.Length > 0 || SwrveCustomResourceManager.TryToGetChunkNamesAfterFirstFlow(out chunkNames))
        {
            InitializeParameters();
            // Set even when no name resolved to a link, so the list handed out may be empty.
            canSpawnChunks = true;
        }
    }

    private void FirstLaunchSpawner_OnFirstLaunchDone()
    {
        IsSubscribedForEvents = true;
    }

    private void UnsubscribeFromEvents()
    {
        IsSubscribedForEvents = false;
    }

    #endregion

    private void InitializeParameters()
    {
        string[] savedChunkNames;
        // Saved names, when present, replace the inspector names.
        if (SwrveCustomResourceManager.TryToGetChunkNamesAfterFirstFlow(out savedChunkNames))
        {
            chunkNames = savedChunkNames;
        }

        chunkInfoToSpawn.Clear();

        foreach (string chunkName in chunkNames)
        {
            ChunkResourceLink link = blocksData.GetChunkLinkByName(chunkName);

            if (link != null)
            {
                // Each chunk is tagged with the FirstLaunch mask and an "AFL:" label. Names with
                // no link are logged and skipped.
                chunkInfoToSpawn.Add(new ChunkSpawnInfo(link, ChunkCustomMask.FirstLaunch, "AFL:" + chunkName));
            }
            else
            {
                Debug.LogWarning("Spawner after first launch : cann't find chunk link with name " + chunkName);
            }
        }
    }
}
