using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flies a copy of a bought item's image to a target (such as the navigation bar's counter).
/// </summary>
public class GUIShopItemBuyAnimationControl : SingletonMonoBehaviour<GUIShopItemBuyAnimationControl>
{
	/// <summary>
	/// The copy moves along the speed curve over the duration, then goes and onFinished runs.
	/// </summary>
	public void Play(Image createFrom, Transform target, AnimationCurve speedCurve, float duration, Action onFinished)
	{
		Image copy = Instantiate(createFrom, createFrom.transform.parent);
		StartCoroutine(Fly(copy.transform, createFrom.transform.position, target, speedCurve, duration, onFinished));
	}

	private IEnumerator Fly(Transform copy, Vector3 from, Transform target, AnimationCurve speedCurve, float duration, Action onFinished)
	{
		float time = 0f;
		while (time < duration)
		{
			time += Time.deltaTime;
			copy.position = Vector3.Lerp(from, target.position, speedCurve.Evaluate(Mathf.Clamp01(time / duration)));
			yield return null;
		}
		Destroy(copy.gameObject);
		if (onFinished != null)
		{
			onFinished();
		}
	}
}
