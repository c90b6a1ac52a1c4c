/*
 * Drives a looping progress-bar activity indicator together with a touch blocker. Show enables the
 * component, so Update sweeps the bar from 0 to 1 while a color tween fades it in. Hide tweens the
 * color back, and HideDone then switches the component, the bar and the blocker off.
 */
using UnityEngine;

public class ActivityViewControl : SingletonMonoBehaviour<ActivityViewControl>
{
	[SerializeField]
	private MeshProgressBar view;

	[SerializeField]
	private BoxCollider touchBlocker;

	public TweenColor viewTween;

	public float speed;

	private float elapsedTime;
	
	[Button]
	public string showBtn = "Show";
	
	[Button]
	public string hideBtn = "Hide";

	void Start()
	{
		elapsedTime = 0f;
		enabled = false;
		view.IsInverted = true;
		view.SetProgress(0.0f);
		view.gameObject.SetActive(false);
		touchBlocker.enabled = false;
	}

	void Update()
	{
		// With speed 0.5 a sweep takes about two seconds. When elapsedTime passes 1, the direction
		// flips and the sweep restarts at 0.
		elapsedTime += Time.deltaTime * speed;
		if (elapsedTime > 1f)
		{
			view.IsInverted = !view.IsInverted;
			elapsedTime = 0f;
		}
		Sample(elapsedTime);
	}

	private void Sample(float value)
	{
		view.SetProgress(value);
	}

	private void HideDone(ITweener tw)
	{
		tw.RemoveOnFinishedDelegate(HideDone);
		enabled = false;
		view.gameObject.SetActive(false);
		touchBlocker.enabled = false;
	}

	public void Show()
	{
		if (!enabled)
		{
			elapsedTime = 0f;
			enabled = true;
			view.gameObject.SetActive(true);
			Sample(0f);
			touchBlocker.enabled = true;
		}
		viewTween.SetEndState(0f, null);
	}

	public void Hide()
	{
		viewTween.SetBeginState(0f, HideDone);
	}
}
