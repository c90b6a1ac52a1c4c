using UnityEngine;

/// <summary>
/// On a chunk that changes the ground height: the room kept free for obstacles before and after
/// it, and whether jumpers lead up to the second floor.
/// </summary>
public class HeightTransitionChunkData : MonoBehaviour
{
	public float preChunkSpaceForObstacles;
	public float afterChunkSpaceForObstacles;
	public bool needSpawnJumpers;
	public float jumpersOffset;
}
