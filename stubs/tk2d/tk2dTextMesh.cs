// Stand-in for 2D Toolkit (tk2dTextMesh): a text label keeps its text and colour; with no font here, its mesh bounds
// are one unit per character.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;

	public Bounds CurrentMeshBounds
	{
		get
		{
			int length = (text != null) ? text.Length : 0;
			return new Bounds(new Vector3(length * 0.5f, 0f, 0f), new Vector3(length, (length > 0) ? 1f : 0f, 0f));
		}
	}
}
