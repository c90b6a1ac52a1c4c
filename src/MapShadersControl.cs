using UnityEngine;

/// <summary>
/// Switches the shared shaders between the map look and the run look.
/// </summary>
public class MapShadersControl : MonoBehaviour
{
	private const string MAP_KEYWORD = "MAP_ON";

	public void SetMapShaders()
	{
		Shader.EnableKeyword(MAP_KEYWORD);
	}

	public void SetSessionShaders(bool immediately)
	{
		Shader.DisableKeyword(MAP_KEYWORD);
	}
}
