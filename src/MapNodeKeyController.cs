using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stars (keys) over a map node: as many are lit as the node has earned.
/// </summary>
public class MapNodeKeyController : MonoBehaviour
{
	[SerializeField]
	private List<GameObject> keys = new List<GameObject>();

	private int currentKeys;

	public int CurrentKeys
	{
		get { return currentKeys; }
		set
		{
			currentKeys = value;
			for (int i = 0; i < keys.Count; i++)
			{
				keys[i].SetActive(i < currentKeys);
			}
		}
	}

	/// <summary>
	/// Puts the stars on the node at the given local position, turned to the map camera.
	/// </summary>
	public void SetStarsConfig(Transform cameraTransform, Transform node, Vector3 localPosition)
	{
		transform.parent = node;
		transform.localPosition = localPosition;
		transform.LookAt(cameraTransform);
		gameObject.SetActive(true);
	}
}
