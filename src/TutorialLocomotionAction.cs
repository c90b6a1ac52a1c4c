using System;
using System.Collections;

/// <summary>
/// One step of the tutorial run: a movement hint (or, without one, the coin collecting step) with
/// its message, held until the message has been shown for its time.
/// </summary>
public class TutorialLocomotionAction
{
	public static event Action OnCollectCoinsActionOpened;
	public static event Action OnTutorialCompleted;

	private readonly TutorialHintType? hintType;
	private readonly string messageKey;

	public TutorialLocomotionAction(TutorialHintType? hintType, string messageKey)
	{
		this.hintType = hintType;
		this.messageKey = messageKey;
	}

	public bool IsSucceeded { get; private set; }

	public IEnumerator Run()
	{
		TutorialHudManager hud = SingletonMonoBehaviour<TutorialHudManager>.Instance;
		if (hintType.HasValue)
		{
			hud.ShowHint(hintType.Value);
		}
		else if (OnCollectCoinsActionOpened != null)
		{
			OnCollectCoinsActionOpened();
		}

		bool isShown = false;
		Action<TutorialMessageEventArgs> onShown = args =>
		{
			if (args.Message == messageKey)
			{
				isShown = true;
				IsSucceeded = args.WithSuccess;
			}
		};

		TutorialHudManager.OnMessageShown += onShown;
		hud.ShowMessageByTime(messageKey);
		while (!isShown)
		{
			yield return null;
		}
		TutorialHudManager.OnMessageShown -= onShown;
		hud.HideHint();
	}

	public static void CompleteTutorial()
	{
		if (OnTutorialCompleted != null)
		{
			OnTutorialCompleted();
		}
	}
}
