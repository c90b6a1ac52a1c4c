using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps run chunks with content of later levels out until the player reaches those levels.
/// </summary>
public class LockedLevelContentManager : SingletonMonoBehaviour<LockedLevelContentManager>
{
	[Serializable]
	public class LockedContent
	{
		public ChunkCustomMask mask;
		public int unlockNode;
	}

	[SerializeField]
	private List<LockedContent> lockedContent = new List<LockedContent>();

	public bool IsChunkLinkCanBeSpawned(ChunkResourceLink link)
	{
		int node = SingletonMonoBehaviour<Profile>.Instance.CurrentNode;
		foreach (var content in lockedContent)
		{
			if ((link.CustomMask & (1L << (int)content.mask)) != 0 && node < content.unlockNode)
			{
				return false;
			}
		}
		return true;
	}
}
