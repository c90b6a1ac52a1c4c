using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One decor location: its type and its chunks; some chunks must not open a location.
/// </summary>
public class DecorLocation : MonoBehaviour
{
	[SerializeField]
	private DecorLocationType locationType = DecorLocationType.City;
	[SerializeField]
	private CombinedChunksBlockData chunks;
	[SerializeField]
	private string[] disabledToSpawnFirst = new string[0];

	public DecorLocationType LocationType
	{
		get { return locationType; }
	}

	public List<ChunkResourceLink> Chunks
	{
		get { return chunks.Chunks; }
	}

	public List<ChunkResourceLink> ChunksEnabledToSpawnFirst
	{
		get { return Chunks.FindAll(link => System.Array.IndexOf(disabledToSpawnFirst, link.Name) < 0); }
	}
}
