using UnityEngine;

public static class Utils
{
	public static T FindObject<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	/// <summary>
	/// A copy of the object under the given parent, keeping its local position, rotation and scale.
	/// </summary>
	public static GameObject GetIns(GameObject original, Transform parent)
	{
		var copy = Object.Instantiate(original);
		copy.transform.parent = parent;
		copy.transform.localPosition = original.transform.localPosition;
		copy.transform.localRotation = original.transform.localRotation;
		copy.transform.localScale = original.transform.localScale;
		return copy;
	}

	public static void SetActive(GameObject obj, bool isActive)
	{
		if (obj.activeSelf != isActive)
		{
			obj.SetActive(isActive);
		}
	}

	/// <summary>
	/// Puts the object and all its children on the layer of the other object.
	/// </summary>
	public static void SetLayer(GameObject obj, GameObject layerSource)
	{
		foreach (var child in obj.GetComponentsInChildren<Transform>(true))
		{
			child.gameObject.layer = layerSource.layer;
		}
	}
}
