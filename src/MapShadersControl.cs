using UnityEngine;

/// <summary>
/// Switches the shared shaders between the map look and the run look.
/// </summary>
public class MapShadersControl : MonoBehaviour
{
	private const string MAP_KEYWORD = "MAP_ON";

	public bool IsMapShaders { get; private set; }

	public void SetMapShaders()
	{
		IsMapShaders = true;
		Shader.EnableKeyword(MAP_KEYWORD);
	}

	public void SetSessionShaders(bool immediately)
	{
		IsMapShaders = false;
		Shader.DisableKeyword(MAP_KEYWORD);
	}
}
