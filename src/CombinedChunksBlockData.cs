using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The chunks of a block, read from CSVData/ChunksData/&lt;dataName&gt;: each entry names a chunk, its
/// prefab path and the level components it carries, which make up its custom mask.
/// </summary>
public class CombinedChunksBlockData : MonoBehaviour
{
	private const string RESOURCES_FOLDER_NAME = "CSVData/ChunksData/";

	[SerializeField]
	private string dataName = "Final";

	private List<ChunkResourceLink> chunks;

	public List<ChunkResourceLink> Chunks
	{
		get
		{
			if (chunks == null)
			{
				chunks = new List<ChunkResourceLink>();
				TextAsset file = Resources.Load<TextAsset>(RESOURCES_FOLDER_NAME + dataName);
				if (file != null)
				{
					foreach (ChunkEntry entry in JsonConvert.DeserializeObject<List<ChunkEntry>>(file.text))
					{
						long mask = 0;
						foreach (string component in entry.components)
						{
							mask |= ChunkCustomMaskConverter.ConvertComponentTypeToCustomMask((LevelComponentType)Enum.Parse(typeof(LevelComponentType), component));
						}
						chunks.Add(new ChunkResourceLink(entry.name, entry.path, mask));
					}
				}
			}
			return chunks;
		}
	}

	/// <summary>
	/// A random chunk carrying the mask's component; null when none does.
	/// </summary>
	public Asset GetChunkByMask(ChunkCustomMask mask)
	{
		return Chunks.FindAll(link => (link.CustomMask & (1L << (int)mask)) != 0).RandomObject();
	}

	public ChunkResourceLink GetChunkLinkByName(string chunkName)
	{
		return Chunks.Find(link => link.Name == chunkName);
	}

	private class ChunkEntry
	{
		public string name;
		public string path;
		public string[] components = new string[0];
	}
}
