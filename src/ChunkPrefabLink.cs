using UnityEngine;

/// <summary>
/// A slot inside a chunk put together at run time; its children are pooled copies of prefabs.
/// Clear hands them back to the pool before the slot goes back to the components pool.
/// </summary>
public class ChunkPrefabLink : MonoBehaviour
{
	public void Clear()
	{
		for (int i = transform.childCount - 1; i >= 0; i--)
		{
			ObjectPoolHelper.ReturnToPool(transform.GetChild(i).gameObject);
		}
	}
}
