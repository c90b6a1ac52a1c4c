using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The first launch screen: its play button starts the tutorial run, free of energy, on the run's
/// screen, and this screen stays on under it with the tutorial hints.
/// </summary>
public class FirstLaunch : BaseUI
{
	/// <summary>
	/// First-launch step from which the run's level has started.
	/// </summary>
	public const FirstLaunchStates LevelStarted = FirstLaunchStates.NodeLaunched;

	[SerializeField]
	private Button playButton;

	[SerializeField]
	private TutorialHudManager tutorialHud;

	private void Start()
	{
		playButton.onClick.AddListener(Play);
	}

	public override void Open(bool isClosePreScreen = false)
	{
		base.Open(isClosePreScreen);
		playButton.gameObject.SetActive(true);
	}

	private void Play()
	{
		playButton.gameObject.SetActive(false);

		Profile profile = SingletonMonoBehaviour<Profile>.Instance;
		if (profile.FirstLaunchState < LevelStarted)
		{
			profile.FirstLaunchState = LevelStarted;
		}

		GameModeManager.Instance.gameMode = GameModeManager.GameMode.mark;
		SingletonMonoBehaviour<TutorialManager>.Instance.IsActive = !profile.IsTutorialCompleted;
		FirstLaunchSpawner.StartFirstLaunch();
		SingletonMonoBehaviour<Actor>.Instance.ResetToStart();
		SingletonMonoBehaviour<GameStateMachine>.Instance.Restart();
		UIManager.Get(UIScreens.GameUI).Open(false);
	}

	public override void UpdateUI()
	{
	}
}
