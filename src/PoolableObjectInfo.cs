using UnityEngine;

/// <summary>
/// Marks a prefab whose copies ObjectPoolHelper keeps for reuse; on a copy it names the prefab it
/// came from.
/// </summary>
public class PoolableObjectInfo : MonoBehaviour
{
	public GameObject Prefab { get; set; }
}
