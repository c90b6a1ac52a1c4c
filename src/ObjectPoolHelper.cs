using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of prefabs. A prefab that carries PoolableObjectInfo is pooled: returned copies are kept
/// inactive under PoolManager and handed out again; other copies are destroyed when returned.
/// </summary>
public static class ObjectPoolHelper
{
	private static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();

	public static GameObject Clone(GameObject prefab, bool worldPositionStays = true, Transform parent = null)
	{
		GameObject clone = null;
		Stack<GameObject> pool;
		if (pools.TryGetValue(prefab, out pool))
		{
			while (clone == null && pool.Count > 0)
			{
				clone = pool.Pop();
			}
		}

		if (clone == null)
		{
			clone = Object.Instantiate(prefab);
			var info = clone.GetComponent<PoolableObjectInfo>();
			if (info != null)
			{
				info.Prefab = prefab;
			}
		}

		clone.transform.SetParent(parent, worldPositionStays);
		clone.SetActive(true);
		return clone;
	}

	public static void ReturnToPool(GameObject obj)
	{
		var info = obj.GetComponent<PoolableObjectInfo>();
		if (info == null || info.Prefab == null)
		{
			Object.Destroy(obj);
			return;
		}

		obj.SetActive(false);
		obj.transform.SetParent(PoolManager.Instance.PoolObjectsRoot, false);
		Stack<GameObject> pool;
		if (!pools.TryGetValue(info.Prefab, out pool))
		{
			pool = new Stack<GameObject>();
			pools.Add(info.Prefab, pool);
		}
		pool.Push(obj);
	}
}
