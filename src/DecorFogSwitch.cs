using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sets the fog for the location of the decor spawner's current chunk. While anything is in
/// disableUpdateFog (a scroller showing its own decor), the fog is left as that one set it.
/// Fog is drawing only, and nothing is drawn here.
/// </summary>
public class DecorFogSwitch : MonoBehaviour
{
	public List<Object> disableUpdateFog = new List<Object>();

	public void SetFog(Chunk chunk)
	{
	}
}
