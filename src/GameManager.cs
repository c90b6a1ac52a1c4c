using System;
using UnityEngine;

/// <summary>
/// Runs the world towards the runner: while a run goes on, every spawned chunk moves back by the
/// runner's speed; then each frame the spawners are asked to place the chunks they need.
/// </summary>
public class GameManager : SingletonMonoBehaviour<GameManager>
{
	public static event Action OnPlaceNewChunks;

	private void Update()
	{
		GameLayerController layer = SingletonMonoBehaviour<GameLayerController>.InstanceIfExist;
		Actor actor = SingletonMonoBehaviour<Actor>.InstanceIfExist;
		if (layer != null && actor != null && !actor.isFullCollided && SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning)
		{
			Vector3 offset = Vector3.back * actor.SpeedController.CurrentSpeed * Time.deltaTime;
			MoveChunks(layer.floorChunkSpawner, offset);
			MoveChunks(layer.coinChunkSpawner, offset);
			MoveChunks(layer.decorChunkSpawner, offset);
			MoveChunks(layer.altDecorChunkSpawner, offset);
			MoveChunks(layer.PortalChunkSpawner, offset);
		}

		if (OnPlaceNewChunks != null)
		{
			OnPlaceNewChunks();
		}
	}

	private static void MoveChunks(ChunkSpawner spawner, Vector3 offset)
	{
		if (spawner == null)
		{
			return;
		}

		foreach (Chunk chunk in spawner.SpawnedChunks)
		{
			chunk.CachedTransform.position += offset;
		}
	}
}
