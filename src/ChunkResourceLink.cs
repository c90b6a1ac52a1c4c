using System;
using UnityEngine;

/// <summary>
/// A chunk prefab in the blocks' data: its name and the custom mask of what it carries.
/// </summary>
[Serializable]
public class ChunkResourceLink : ChunkLink
{
	[SerializeField]
	private string name;
	[SerializeField]
	private long customMask;

	public ChunkResourceLink()
	{
	}

	public ChunkResourceLink(string name, string path, long customMask) : base(path)
	{
		this.name = name;
		this.customMask = customMask;
	}

	public string Name
	{
		get { return name; }
	}

	public long CustomMask
	{
		get { return customMask; }
	}
}
