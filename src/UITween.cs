using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the uGUI tweens: while enabled, the factor runs from 0 to 1 (forward) or 1 to 0 (reverse)
/// over the duration after the delay; a tween played once disables itself at the end and calls its
/// finished callbacks.
/// </summary>
public abstract class UITween : MonoBehaviour
{
	public UITweener.Style style = UITweener.Style.Once;
	public float delay;
	public float duration = 1f;

	private readonly List<Action> onFinished = new List<Action>();
	private float factor;
	private float amountPerDelta = 1000f;
	private bool started;
	private float delayLeft;

	private float AmountPerDelta
	{
		get
		{
			float amount = (duration > 0f) ? 1f / duration : 1000f;
			if (Mathf.Abs(amountPerDelta) != amount)
			{
				amountPerDelta = (amountPerDelta < 0f) ? -amount : amount;
			}
			return amountPerDelta;
		}
	}

	public void AddOnFinished(Action callback)
	{
		if (!onFinished.Contains(callback))
		{
			onFinished.Add(callback);
		}
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void Play(bool forward)
	{
		amountPerDelta = Mathf.Abs(AmountPerDelta) * (forward ? 1f : -1f);
		enabled = true;
		Update();
	}

	/// <summary>
	/// Puts the target back to where the current direction starts and waits the delay again.
	/// </summary>
	public void ResetToBeginning()
	{
		started = false;
		factor = (AmountPerDelta < 0f) ? 1f : 0f;
		OnUpdate(factor);
	}

	protected virtual void Start()
	{
		Update();
	}

	private void Update()
	{
		if (!started)
		{
			started = true;
			delayLeft = delay;
			return;
		}

		if (delayLeft > 0f)
		{
			delayLeft -= Time.deltaTime;
			return;
		}

		factor += AmountPerDelta * Time.deltaTime;
		if (style == UITweener.Style.Loop)
		{
			if (factor > 1f)
			{
				factor -= Mathf.Floor(factor);
			}
		}
		else if (style == UITweener.Style.PingPong)
		{
			if (factor > 1f)
			{
				factor = 1f - (factor - Mathf.Floor(factor));
				amountPerDelta = -amountPerDelta;
			}
			else if (factor < 0f)
			{
				factor = -factor;
				factor -= Mathf.Floor(factor);
				amountPerDelta = -amountPerDelta;
			}
		}

		if (style == UITweener.Style.Once && (duration == 0f || factor > 1f || factor < 0f))
		{
			factor = Mathf.Clamp01(factor);
			OnUpdate(factor);
			enabled = false;
			foreach (var callback in onFinished.ToArray())
			{
				callback();
			}
		}
		else
		{
			OnUpdate(factor);
		}
	}

	protected abstract void OnUpdate(float factor);
}
