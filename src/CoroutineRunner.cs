using UnityEngine;

/// <summary>
/// Runs the coroutines that no component of their own runs; it lives across scene loads.
/// </summary>
public class CoroutineRunner : SingletonMonoBehaviour<CoroutineRunner>
{
	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}
}
