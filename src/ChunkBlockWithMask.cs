/*
 * Chunks block whose chunk is picked from the serialized combined chunk data by the serialized
 * mask value.
 */
using UnityEngine;
public class ChunkBlockWithMask : ChunksBlock
{
    [SerializeField]
    private ChunkCustomMask mask;
    [SerializeField]
    private CombinedChunksBlockData data;


    #region Override ChunksBlock

    public override Asset GetChunk()
    {
        return data.GetChunkByMask(mask);
    }

    #endregion
}
