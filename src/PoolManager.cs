using UnityEngine;

/// <summary>
/// Keeps the pooled objects that are not in use under one root.
/// </summary>
public class PoolManager : SingletonMonoBehaviour<PoolManager>
{
	public Transform PoolObjectsRoot
	{
		get { return transform; }
	}
}
