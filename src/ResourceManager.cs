/*
 * Loads a Resources asset at folder/name, either at once or through an async request. It records
 * the asset under its bare name and hands it to the callback; UnloadResource forgets the asset and
 * unloads it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads assets from Resources by name and folder, and keeps them until they are unloaded.
/// </summary>
public class ResourceManager : SingletonMonoBehaviour<ResourceManager>
{
	private readonly Dictionary<string, UnityEngine.Object> loaded = new Dictionary<string, UnityEngine.Object>();

	public void LoadResourceForPath(string resourceName, Action<UnityEngine.Object> onLoaded, bool isAsync, string folder)
	{
		string path = folder + "/" + resourceName;
		if (isAsync)
		{
			var request = Resources.LoadAsync(path);
			request.StartCoroutine(() => Loaded(resourceName, request.asset, onLoaded));
		}
		else
		{
			Loaded(resourceName, Resources.Load(path), onLoaded);
		}
	}

	public void UnloadResource(string resourceName)
	{
		UnityEngine.Object resource;
		if (loaded.TryGetValue(resourceName, out resource))
		{
			loaded.Remove(resourceName);
			Resources.UnloadAsset(resource);
		}
	}

	private void Loaded(string resourceName, UnityEngine.Object resource, Action<UnityEngine.Object> onLoaded)
	{
		if (resource != null)
		{
			// Keyed by name alone, so the same name in another folder replaces the entry; a null
			// load is not kept but still reaches the callback.
			loaded[resourceName] = resource;
		}
		if (onLoaded != null)
		{
			onLoaded(resource);
		}
	}
}
