using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the tutorial steps during the first launch's run: jump, slide, strafe both ways, shoot,
/// then collect coins. A step cut short (menu, crash) leaves the tutorial for the next run.
/// </summary>
public class TutorialManager : SingletonMonoBehaviour<TutorialManager>
{
	private readonly List<TutorialLocomotionAction> actions = new List<TutorialLocomotionAction>
	{
		new TutorialLocomotionAction(TutorialHintType.Jump, "tutorial.jump"),
		new TutorialLocomotionAction(TutorialHintType.Slide, "tutorial.slide"),
		new TutorialLocomotionAction(TutorialHintType.StrafeLeft, "tutorial.strafe_left"),
		new TutorialLocomotionAction(TutorialHintType.StrafeRight, "tutorial.strafe_right"),
		new TutorialLocomotionAction(TutorialHintType.Shoot, "tutorial.shoot"),
		new TutorialLocomotionAction(null, "tutorial.collect_coins"),
	};

	public bool IsActive { get; set; }

	private void OnEnable()
	{
		Actor.RunStartedEvent += Actor_RunStartedEvent;
	}

	private void OnDisable()
	{
		Actor.RunStartedEvent -= Actor_RunStartedEvent;
	}

	private void Actor_RunStartedEvent()
	{
		if (IsActive)
		{
			StopAllCoroutines();
			StartCoroutine(RunTutorial());
		}
	}

	private IEnumerator RunTutorial()
	{
		foreach (var action in actions)
		{
			yield return StartCoroutine(action.Run());
			if (!action.IsSucceeded)
			{
				yield break;
			}
		}

		IsActive = false;
		Profile profile = SingletonMonoBehaviour<Profile>.Instance;
		profile.IsTutorialCompleted = true;
		if (profile.FirstLaunchState < FirstLaunchStates.MissionComplete)
		{
			profile.FirstLaunchState = FirstLaunchStates.MissionComplete;
		}

		TutorialLocomotionAction.CompleteTutorial();
		FirstLaunchSpawner.FinishFirstLaunch();
	}
}
