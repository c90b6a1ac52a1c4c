// Stand-in for 2D Toolkit (tk2dSpriteFromTexture, tk2dSpriteCollectionSize): builds a sprite from a texture; it keeps
// the texture and size settings, and there is nothing to draw here.
using UnityEngine;

public class tk2dSpriteFromTexture : MonoBehaviour
{
	public Texture texture;
	public tk2dSpriteCollectionSize spriteCollectionSize = new tk2dSpriteCollectionSize();

	public void ForceBuild()
	{
	}

	public void Clear()
	{
	}
}

[System.Serializable]
public class tk2dSpriteCollectionSize
{
	public enum Type
	{
		Explicit,
		PixelsPerMeter,
	}

	public Type type = Type.Explicit;
	public float pixelsPerMeter = 100f;
}
