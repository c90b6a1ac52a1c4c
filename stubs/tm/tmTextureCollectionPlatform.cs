// Stand-in for the tm texture-batching library (tmTextureCollectionPlatform): texture collections stream in; nothing
// is drawn here, so none is ever waiting.
public class tmTextureCollectionPlatform
{
	public static int CollectionWaitingForLoadCount
	{
		get { return 0; }
	}
}
