using UnityEngine;

/// <summary>
/// Decor chunks of the current location. A portal moves the block to another location for a while;
/// the location it left is kept and restored.
/// </summary>
public class DecorChunksBlock : ChunksBlock
{
	[SerializeField]
	private DecorLocation[] locations = new DecorLocation[0];
	[SerializeField]
	private Chunk locationsCrossJoint;

	private DecorLocation currentLocation;
	private DecorLocation savedLocation;
	private AssetLink prevChunk;

	public DecorLocation CurrentLocation
	{
		get
		{
			if (currentLocation == null && locations.Length > 0)
			{
				currentLocation = locations[0];
			}
			return currentLocation;
		}
	}

	/// <summary>
	/// The chunk handed out last.
	/// </summary>
	public AssetLink PrevChunk
	{
		get { return prevChunk; }
	}

	public Chunk LocationsCrossJoint
	{
		get { return locationsCrossJoint; }
	}

	public override Asset GetChunk()
	{
		prevChunk = CurrentLocation != null ? CurrentLocation.Chunks.RandomObject() : null;
		return prevChunk;
	}

	public AssetLink GetChunkExceptDisabledToSpawnFirst()
	{
		return CurrentLocation.ChunksEnabledToSpawnFirst.RandomObject();
	}

	public void SaveLocation(DecorLocation targetLocation)
	{
		savedLocation = CurrentLocation;
		currentLocation = targetLocation;
		prevChunk = null;
	}

	public void RestoreLocation()
	{
		currentLocation = savedLocation;
		prevChunk = null;
	}
}
