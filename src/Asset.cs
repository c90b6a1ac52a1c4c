using System;
using UnityEngine;

/// <summary>
/// A resource by path: loaded on demand (at once or in the background), instantiated, unloaded.
/// GetInstance gives the instance's component of AssetType when the resource is a prefab.
/// </summary>
[Serializable]
public class Asset
{
	[SerializeField]
	protected string path;

	private UnityEngine.Object loaded;
	private ResourceRequest request;
	private int loadCount;

	public Asset()
	{
	}

	public Asset(string path)
	{
		this.path = path;
	}

	public virtual Type AssetType
	{
		get { return typeof(UnityEngine.Object); }
	}

	/// <summary>
	/// True once the resource is in memory; an asynchronous load counts when its request is done.
	/// </summary>
	public bool IsLoaded
	{
		get
		{
			if (loaded == null && request != null && request.isDone)
			{
				loaded = request.asset;
				request = null;
			}
			return loaded != null;
		}
	}

	/// <summary>
	/// Loads are counted: the resource stays in memory until each load has had its Unload.
	/// </summary>
	public void Load()
	{
		loadCount++;
		if (!IsLoaded && !string.IsNullOrEmpty(path))
		{
			request = null;
			loaded = Resources.Load(path);
		}
	}

	public void LoadAsync()
	{
		loadCount++;
		if (!IsLoaded && request == null && !string.IsNullOrEmpty(path))
		{
			request = Resources.LoadAsync(path);
		}
	}

	public void Unload()
	{
		if (loadCount > 0)
		{
			loadCount--;
		}
		if (loadCount == 0)
		{
			loaded = null;
			request = null;
		}
	}

	/// <summary>
	/// A copy of the link that shares nothing loaded with this one.
	/// </summary>
	public Asset Copy()
	{
		Asset copy = (Asset)MemberwiseClone();
		copy.loadCount = 0;
		copy.loaded = null;
		copy.request = null;
		return copy;
	}

	/// <summary>
	/// Null when nothing is loaded.
	/// </summary>
	public UnityEngine.Object GetInstance()
	{
		if (!IsLoaded)
		{
			return null;
		}

		UnityEngine.Object instance = UnityEngine.Object.Instantiate(loaded);
		GameObject go = instance as GameObject;
		if (go != null && typeof(Component).IsAssignableFrom(AssetType))
		{
			return go.GetComponent(AssetType);
		}
		return instance;
	}

	protected T Loaded<T>() where T : UnityEngine.Object
	{
		GameObject go = loaded as GameObject;
		if (go != null && typeof(Component).IsAssignableFrom(typeof(T)))
		{
			return go.GetComponent(typeof(T)) as T;
		}
		return loaded as T;
	}
}
