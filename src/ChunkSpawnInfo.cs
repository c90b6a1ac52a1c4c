/// <summary>
/// A chunk a block spawner asks to place next, with the mask it stands for and a note for the debug
/// description.
/// </summary>
public class ChunkSpawnInfo
{
	public ChunkSpawnInfo(ChunkResourceLink link, ChunkCustomMask mask, string description)
	{
		Link = link;
		Mask = mask;
		Description = description;
	}

	public ChunkResourceLink Link { get; private set; }
	public ChunkCustomMask Mask { get; private set; }
	public string Description { get; private set; }
}
