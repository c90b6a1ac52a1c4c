using UnityEngine;

/// <summary>
/// Slides its object from startPosition to endPosition after the delay each time it is enabled.
/// </summary>
public class UIScreenPosition : MonoBehaviour
{
	public Vector3 startPosition;
	public Vector3 endPosition;
	public float delay;
	public float duration = 0.3f;

	private UITweenPosition tweenPosition;

	public UITween tween
	{
		get
		{
			if (tweenPosition == null)
			{
				tweenPosition = GetComponent<UITweenPosition>() ?? gameObject.AddComponent<UITweenPosition>();
				tweenPosition.enabled = false;
			}
			tweenPosition.from = startPosition;
			tweenPosition.to = endPosition;
			tweenPosition.delay = delay;
			tweenPosition.duration = duration;
			return tweenPosition;
		}
	}

	private void OnEnable()
	{
		UITween positionTween = tween;
		positionTween.ResetToBeginning();
		positionTween.PlayForward();
	}
}
