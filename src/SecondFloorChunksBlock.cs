using UnityEngine;

/// <summary>
/// Chunks for the raised ground after a height change. The next chunk is picked ahead, so its size
/// is known before it is placed.
/// </summary>
public class SecondFloorChunksBlock : ChunksBlock
{
	[SerializeField]
	private CombinedChunksBlockData data;

	private ChunkResourceLink nextChunk;

	private ChunkResourceLink NextChunk
	{
		get
		{
			if (nextChunk == null)
			{
				nextChunk = data.Chunks.RandomObject();
			}
			return nextChunk;
		}
	}

	public float NextChunkSize
	{
		get
		{
			Chunk chunk = NextChunk.Pick<Chunk>(true);
			float size = chunk != null ? chunk.ChunkSize : 0f;
			NextChunk.Unload();
			return size;
		}
	}

	public override Asset GetChunk()
	{
		ChunkResourceLink link = NextChunk;
		nextChunk = null;
		return link;
	}
}
