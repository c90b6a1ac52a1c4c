/*
 * Plays a list of timer splashes in order. Play starts a coroutine that activates each entry's
 * root and runs its splash, optionally waiting delay seconds between entries. It then waits until
 * no splash is running, hides all roots and invokes the callback. Run passes CompleteTimer as that
 * callback.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class EpicTimerInfo
{
    public GameObject root;
    public GUIEpicTimerSplash epicTimerSplash;
}

public class GUIEpicTimerSequence : GUIEpicSequence
{
    [SerializeField]
    private EpicTimerInfo[] sequence;
	[SerializeField]
	private float delay = 0;
	[Button]
	public string Button = "DebugPlay";

	private bool IsAnimationPlaying
	{
		get
		{
			foreach(EpicTimerInfo info in sequence)
			{
				if(info.epicTimerSplash.IsRun)
				{
					return true;
				}
			}
			return false;
		}
	}
	
	public override void Play(Action onFinished = null, bool forsePlay = false)
	{
		// Nothing starts while the actor is fully collided, and then the callback is never
		// invoked; forsePlay is passed on but does not gate playback.
		if(!Actor.Instance.isFullCollided)
		{
			StartCoroutine(PlayAnimation(onFinished, forsePlay));
		}
	}
	
	public override void Stop()
	{
		if (IsAnimationPlaying)
		{
		    foreach(EpicTimerInfo info in sequence)
			{
				info.epicTimerSplash.StopAnimation();
			}
		}
	}
	
	public override void Clean()
	{
		foreach(EpicTimerInfo info in sequence)
		{
			info.root.SetActive(false);
		}
	}
	
    public override void Run(bool ignoreGameState = false)
    {
        Play(() => {
            GUIEpicSequence.CompleteTimer();
        }, ignoreGameState);
    }
	
	private IEnumerator PlayAnimation(Action onFinished, bool forsePlay)
	{
	    foreach (EpicTimerInfo p in sequence)
	    {
	        p.root.SetActive(true);
	        p.epicTimerSplash.RunSplashAnimation();
	        // A delay of zero or less starts all splashes in the same frame.
	        if (delay > float.Epsilon)
	            yield return new WaitForSeconds(delay);
	    }

	    while (IsAnimationPlaying)
	    {
	        yield return null;
	    }

		Clean();

		if(onFinished != null)
		{
			onFinished();
		}
	}
}
