/*
 * Loads sprites from Resources by type and name, caching them by path.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprites from Resources/Sprites/&lt;type&gt;/&lt;name&gt;, loaded once and kept.
/// </summary>
public class ResourcesSpriteManager : SingletonMonoBehaviour<ResourcesSpriteManager>
{
	public enum SpriteType
	{
		Currency,
		Game,
		OverIcon,
		Task,
	}

	private const string SPRITES_PATH = "Sprites/";

	private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

	public Sprite GetSpriteByName(SpriteType type, string spriteName)
	{
		// Type Currency and name coin give Sprites/Currency/coin, the cache key.
		string path = SPRITES_PATH + type + "/" + spriteName;
		Sprite sprite;
		// A cached null, from a missing or destroyed sprite, is loaded again.
		if (!sprites.TryGetValue(path, out sprite) || sprite == null)
		{
			sprite = Resources.Load<Sprite>(path);
			sprites[path] = sprite;
		}
		return sprite;
	}
}
