using System.Collections.Generic;

/// <summary>
/// Assets waiting to be placed, in order; the front one is ready once it has loaded.
/// </summary>
public class AssetQueue
{
	private Queue<Asset> assets = new Queue<Asset>();

	public bool IsEmpty
	{
		get { return assets.Count == 0; }
	}

	public bool IsReady
	{
		get { return assets.Count > 0 && assets.Peek().IsLoaded; }
	}

	public void Enqueue(Asset asset)
	{
		assets.Enqueue(asset);
	}

	public Asset Dequeue()
	{
		return assets.Dequeue();
	}

	public void Clear()
	{
		foreach (Asset asset in assets)
		{
			asset.Unload();
		}
		assets.Clear();
	}
}
