using UnityEngine;

/// <summary>
/// The tutorial's swipe hint: a finger that moves from one point to another over the animation
/// duration, again and again while shown.
/// </summary>
public class FingerSwipeControl : MonoBehaviour
{
	private float duration = 1f;
	private Vector3 from;
	private Vector3 to;
	private float time;

	public bool IsSwiping { get; private set; }

	public void Initialize(float animationDuration)
	{
		duration = animationDuration;
	}

	public void Show(Vector3 fromPosition, Vector3 toPosition)
	{
		from = fromPosition;
		to = toPosition;
		time = 0f;
		IsSwiping = true;
		transform.localPosition = from;
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		IsSwiping = false;
		gameObject.SetActive(false);
	}

	private void Update()
	{
		if (!IsSwiping)
		{
			return;
		}

		time += Time.deltaTime;
		float factor = duration > 0f ? Mathf.Repeat(time, duration) / duration : 1f;
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
