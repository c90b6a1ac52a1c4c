using System;

/// <summary>
/// Marks an AssetLink field and the type of asset it links to (for the editor).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ResourceLinkAttribute : Attribute
{
	public ResourceLinkAttribute()
	{
	}

	public ResourceLinkAttribute(Type assetType)
	{
	}
}
