// Stand-in for 2D Toolkit (tk2dBaseSprite, tk2dSprite): a sprite keeps its colour; there is no art,
// so its bounds are those of a blank one-unit placeholder.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;

	public void SetSprite(string spriteName)
	{
	}

	public Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
	}

	public Bounds GetUntrimmedBounds()
	{
		return GetBounds();
	}
}
