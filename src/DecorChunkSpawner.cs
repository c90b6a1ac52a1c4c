using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawner of the decor along the track, from its DecorChunksBlock.
/// </summary>
[RequireComponent(typeof(DecorFogSwitch))]
public class DecorChunkSpawner : ChunkSpawner
{
	private DecorChunksBlock decorChunksBlock;

	public DecorChunksBlock DecorChunksBlock
	{
		get
		{
			if (decorChunksBlock == null)
			{
				foreach (ChunksBlock block in chunksBlocks)
				{
					if (block is DecorChunksBlock)
					{
						decorChunksBlock = (DecorChunksBlock)block;
						break;
					}
				}
			}
			return decorChunksBlock;
		}
	}

	/// <summary>
	/// Removes the chunks that do not stand on the default ground (the ground a resurrection puts
	/// the runner back on); the chunks before them stay.
	/// </summary>
	public void RemoveChunksIfGroundChanged()
	{
		List<Chunk> changed = SpawnedChunks.FindAll(chunk => Mathf.Abs(chunk.CachedTransform.position.y - GameLayerController.DEFAULT_GROUND_HEIGHT) > float.Epsilon);
		foreach (Chunk chunk in changed)
		{
			chunk.Push();
			Destroy(chunk.gameObject);
		}
		lastSpawnChunk = SpawnedChunks.Count > 0 ? SpawnedChunks[SpawnedChunks.Count - 1] : null;
	}
}
