using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the chunks of one type from its data: first what the block spawners ask for, then, when
/// the current node's flow wins its weight roll, a chunk by the node's mask weights, otherwise one
/// from the randomizer, which repeats nothing until all have been used.
/// </summary>
public class CombinedChunksBlock : ChunksBlock
{
	[SerializeField]
	private CombinedChunksBlockData data;
	[SerializeField]
	private ChunkBlockSpawner[] blockSpawners = new ChunkBlockSpawner[0];
	[SerializeField]
	private bool useCustomMaskFlow;

	private ChunksRandomizer randomizer;
	private ChunkCustomMaskParser flowParser;
	private Queue<ChunkSpawnInfo> chunksToSpawn = new Queue<ChunkSpawnInfo>();

	public override int TotalChunks
	{
		get { return data.Chunks.Count; }
	}

	public override Asset GetChunk()
	{
		foreach (ChunkBlockSpawner spawner in blockSpawners)
		{
			if (spawner.CanSpawnChunks)
			{
				foreach (ChunkSpawnInfo info in spawner.GetChunksToSpawn())
				{
					chunksToSpawn.Enqueue(info);
				}
			}
		}

		if (chunksToSpawn.Count > 0)
		{
			return chunksToSpawn.Dequeue().Link;
		}

		if (randomizer == null)
		{
			randomizer = new ChunksRandomizer(data.Chunks);
		}

		if (useCustomMaskFlow)
		{
			if (flowParser == null)
			{
				flowParser = new ChunkCustomMaskParser();
			}

			ChunkCustomMaskNodeInfo nodeInfo;
			if (flowParser.NodesInfo.TryGetValue(SingletonMonoBehaviour<Profile>.Instance.CurrentNode, out nodeInfo))
			{
				nodeInfo.RandomizeWeight();
				if (nodeInfo.CanBeUsedByWeight)
				{
					ChunkResourceLink link = nodeInfo.GetChunk(new List<ChunkResourceLink>(randomizer.OriginalChunks));
					if (link != null)
					{
						return link;
					}
				}
			}
		}

		return randomizer.GetChunk();
	}
}
