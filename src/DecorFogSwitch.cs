using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sets the fog for the location of the decor spawner's current chunk. While anything is in
/// disableUpdateFog (a scroller showing its own decor), the fog is left as that one set it.
/// </summary>
public class DecorFogSwitch : MonoBehaviour
{
	public List<Object> disableUpdateFog = new List<Object>();

	private DecorLocationType fogLocation;

	private void Update()
	{
		Chunk chunk = GetComponent<DecorChunkSpawner>().CurrentChunk;
		if (disableUpdateFog.Count == 0 && chunk != null)
		{
			SetFog(chunk);
		}
	}

	public void SetFog(Chunk chunk)
	{
		fogLocation = chunk.Location;
	}
}
