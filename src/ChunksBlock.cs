/*
 * Base for a named source of chunk assets. The spawner keys blocks by ChunkType and calls GetChunk
 * for each new asset. The defaults here report zero chunks and a scale multiplier of 1.
 */
using UnityEngine;

public abstract class ChunksBlock : MonoBehaviour
{
    [SerializeField]
    protected string chunkType;
    [SerializeField]
    private bool canBeShowedInDebug = true;

    protected ChunksBlock() {}

    #region Abstract Methods

    public abstract Asset GetChunk();

    #endregion

    #region Public Properties

    public bool CanBeShowedInDebug
    {
        get { return canBeShowedInDebug; }
    }

    public string ChunkType
    {
        get { return chunkType; }
    }

    public virtual int TotalChunks
    {
        get { return 0; }
    }

    public virtual float ChunkScale(Chunk chunk)
    {
        return 1;
    }

    #endregion
}
