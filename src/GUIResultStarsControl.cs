using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Result screen stars: lights the earned ones one after another.
/// </summary>
public class GUIResultStarsControl : MonoBehaviour
{
	[SerializeField]
	private List<GameObject> stars = new List<GameObject>();

	[SerializeField]
	private float timePerStar = 0.3f;

	/// <summary>
	/// Starts lighting count stars after delay and returns the seconds until the last one is lit.
	/// </summary>
	public float FillStarsWithAnimation(int count, float delay)
	{
		foreach (var star in stars)
		{
			star.SetActive(false);
		}
		StartCoroutine(FillStars(count, delay));
		return delay + count * timePerStar;
	}

	private IEnumerator FillStars(int count, float delay)
	{
		yield return new WaitForSeconds(delay);
		for (int i = 0; i < count && i < stars.Count; i++)
		{
			yield return new WaitForSeconds(timePerStar);
			stars[i].SetActive(true);
		}
	}
}
