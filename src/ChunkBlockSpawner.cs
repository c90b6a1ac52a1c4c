using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands a combined block a run of chunks to place before its own picks, while it can.
/// </summary>
public abstract class ChunkBlockSpawner : MonoBehaviour
{
	[SerializeField]
	protected CombinedChunksBlockData blocksData;

	public abstract bool CanSpawnChunks { get; }

	public abstract List<ChunkSpawnInfo> GetChunksToSpawn();

	public abstract void ForseResetProgress();
}
