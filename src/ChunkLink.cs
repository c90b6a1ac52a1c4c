using System;

/// <summary>
/// A link to a chunk prefab.
/// </summary>
[Serializable]
public class ChunkLink : AssetLink
{
	public ChunkLink()
	{
	}

	public ChunkLink(string path) : base(path)
	{
	}

	public override Type AssetType
	{
		get { return typeof(Chunk); }
	}

	/// <summary>
	/// The prefab's T, loading it first when load is set; null when nothing is loaded.
	/// </summary>
	public T Pick<T>(bool load) where T : UnityEngine.Object
	{
		if (load)
		{
			Load();
		}
		return IsLoaded ? Loaded<T>() : null;
	}
}
