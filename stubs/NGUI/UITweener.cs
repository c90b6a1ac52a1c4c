// Stand-in for NGUI's UITweener, the base of TweenPosition, TweenScale, TweenColor, TweenAlpha, TweenRotation and
// TweenFOV: while enabled, the factor runs from 0 to 1 (forward) or 1 to 0 (reverse) over the duration after the
// delay, in unscaled time as NGUI's tweens do by default; a tween played once disables itself at the end and calls
// its finished callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour, ITweener
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;

	private readonly List<Action> onFinished = new List<Action>();
	private TweenCallback onFinishedDelegate;
	private float factor;
	private float direction = 1f;
	private bool started;
	private float delayLeft;

	public void AddOnFinished(Action callback)
	{
		if (!onFinished.Contains(callback))
		{
			onFinished.Add(callback);
		}
	}

	public void RemoveAllOnFinished()
	{
		onFinished.Clear();
	}

	public void SetOnFinishedDelegate(TweenCallback callback)
	{
		onFinishedDelegate = callback;
	}

	public void RemoveOnFinishedDelegate(TweenCallback callback)
	{
		onFinishedDelegate -= callback;
	}

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		if (!enabled)
		{
			enabled = true;
			started = false;
		}
		Update();
	}

	public void ResetToBeginning()
	{
		started = false;
		factor = (direction < 0f) ? 1f : 0f;
		Sample(factor);
	}

	public void SetBeginStateImmediately()
	{
		enabled = false;
		started = false;
		factor = 0f;
		Sample(0f);
	}

	/// <summary>
	/// Plays towards "to" after the delay; the callback (null clears it) runs when it gets there.
	/// </summary>
	public void SetEndState(float delay, TweenCallback callback = null)
	{
		PlayTo(1f, delay, callback);
	}

	public void SetBeginState(float delay, TweenCallback callback = null)
	{
		PlayTo(-1f, delay, callback);
	}

	private void PlayTo(float newDirection, float newDelay, TweenCallback callback)
	{
		direction = newDirection;
		delay = newDelay;
		onFinishedDelegate = callback;
		style = Style.Once;
		started = false;
		enabled = true;
	}

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
		{
			tween = go.AddComponent<T>();
		}
		tween.started = false;
		tween.duration = duration;
		tween.delay = 0f;
		tween.factor = 0f;
		tween.direction = 1f;
		tween.style = Style.Once;
		tween.enabled = true;
		return tween;
	}

	private void OnDisable()
	{
		started = false;
	}

	private void Update()
	{
		float delta = Time.unscaledDeltaTime;
		if (!started)
		{
			started = true;
			delayLeft = delay;
			delta = 0f;
		}
		if (delayLeft > 0f)
		{
			delayLeft -= delta;
			if (delayLeft > 0f)
			{
				return;
			}
			delta = -delayLeft;
		}

		factor += ((duration > 0f) ? delta / duration : 1f) * direction;
		if (style == Style.Loop)
		{
			if (factor > 1f)
			{
				factor -= Mathf.Floor(factor);
			}
		}
		else if (style == Style.PingPong)
		{
			if (factor > 1f)
			{
				factor = 1f - (factor - Mathf.Floor(factor));
				direction = -direction;
			}
			else if (factor < 0f)
			{
				factor = -factor;
				factor -= Mathf.Floor(factor);
				direction = -direction;
			}
		}

		if (style == Style.Once && (duration == 0f || factor > 1f || factor < 0f))
		{
			factor = Mathf.Clamp01(factor);
			Sample(factor);
			enabled = false;
			started = false;
			foreach (Action callback in onFinished.ToArray())
			{
				callback();
			}
			if (onFinishedDelegate != null)
			{
				onFinishedDelegate(this);
			}
		}
		else
		{
			Sample(factor);
		}
	}

	protected abstract void Sample(float factor);
}
