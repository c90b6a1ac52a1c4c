using UnityEngine;

/// <summary>
/// A visual effect that shows while it plays.
/// </summary>
public class EffectControl : MonoBehaviour
{
	public void Play()
	{
		gameObject.SetActive(true);
	}

	public void Stop()
	{
		gameObject.SetActive(false);
	}
}
