using System;

/// <summary>
/// An asset linked from a component's field (marked with ResourceLink); its path also names the
/// file when the asset ships in StreamingAssets.
/// </summary>
[Serializable]
public class AssetLink : Asset
{
	public AssetLink()
	{
	}

	public AssetLink(string path) : base(path)
	{
	}

	public string StreamingAssetPath
	{
		get { return path; }
	}
}
