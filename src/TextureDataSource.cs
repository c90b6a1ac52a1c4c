/// <summary>
/// Where TextureCache loads a texture from.
/// </summary>
public enum TextureDataSource
{
	StreamingAssets,
	WWW,
}
