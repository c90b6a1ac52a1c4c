using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Textures by path, loaded once and shared. There is no renderer: a texture is a blank placeholder
/// of the asked format.
/// </summary>
public static class TextureCache
{
	private const int PLACEHOLDER_SIZE = 2;

	private static readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

	/// <summary>
	/// True while a texture is still downloading; loads finish at once here.
	/// </summary>
	public static bool HasIncompleteDownloads
	{
		get { return false; }
	}

	public static string PlatformPath(string streamingAssetPath)
	{
		return Application.streamingAssetsPath + "/" + streamingAssetPath;
	}

	public static void LoadTextureAsync(string path, TextureDataSource source, TextureFormat format, bool mipmap, Action<Texture2D> callback)
	{
		Texture2D texture;
		if (!textures.TryGetValue(path, out texture) || texture == null)
		{
			texture = new Texture2D(PLACEHOLDER_SIZE, PLACEHOLDER_SIZE, format, mipmap);
			texture.name = path;
			textures[path] = texture;
		}
		callback(texture);
	}

	public static void UnloadTexture(string path)
	{
		Texture2D texture;
		if (textures.TryGetValue(path, out texture))
		{
			textures.Remove(path);
			UnityEngine.Object.Destroy(texture);
		}
	}
}
