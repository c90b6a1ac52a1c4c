using UnityEngine;

/// <summary>
/// The stars earned in a run on the results screen; each shows after the one before it.
/// </summary>
public class OverStarUI : MonoBehaviour
{
	[SerializeField]
	private GameObject[] stars = new GameObject[0];
	[SerializeField]
	private float starShowTime = 0.5f;

	/// <summary>
	/// Shows the first starCount stars, one after the other, and returns how long that takes.
	/// </summary>
	public float UpdateStarUI(int starCount)
	{
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].SetActive(false);
		}

		int shown = Mathf.Min(starCount, stars.Length);
		for (int i = 0; i < shown; i++)
		{
			GameObject star = stars[i];
			SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () => star.SetActive(true), starShowTime * i);
		}
		return starShowTime * shown;
	}
}
