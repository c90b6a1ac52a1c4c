using System;

/// <summary>
/// Marks an AssetLink field and the type of asset it links to.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ResourceLinkAttribute : Attribute
{
	public readonly Type AssetType;

	public ResourceLinkAttribute() : this(typeof(UnityEngine.Object))
	{
	}

	public ResourceLinkAttribute(Type assetType)
	{
		AssetType = assetType;
	}
}
