using UnityEngine;

/// <summary>
/// The level number written on an open map node.
/// </summary>
public class NodeNumber : MonoBehaviour
{
	[SerializeField]
	private tk2dTextMesh number;

	public tk2dTextMesh Number
	{
		get { return number; }
	}
}
