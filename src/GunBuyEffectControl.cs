using UnityEngine;

/// <summary>
/// The effect played when a gun is bought: shown once for its duration.
/// </summary>
public class GunBuyEffectControl : MonoBehaviour
{
	private const string HIDE_METHOD = "HideEffect";

	[SerializeField]
	private GameObject effect;
	[SerializeField]
	private float duration = 2f;

	public void ShowOneTime()
	{
		effect.SetActive(true);
		CancelInvoke(HIDE_METHOD);
		Invoke(HIDE_METHOD, duration);
	}

	private void HideEffect()
	{
		effect.SetActive(false);
	}
}
