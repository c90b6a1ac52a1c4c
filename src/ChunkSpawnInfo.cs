/// <summary>
/// A chunk a block spawner asks to place next.
/// </summary>
public class ChunkSpawnInfo
{
	public ChunkSpawnInfo(ChunkResourceLink link, ChunkCustomMask mask, string description)
	{
		Link = link;
	}

	public ChunkResourceLink Link { get; private set; }
}
