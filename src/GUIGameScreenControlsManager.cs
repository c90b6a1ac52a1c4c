/*
 * Switches the in-run HUD controls (mayhem, coins, gems, ammo, scores, mission) on and off in
 * response to tutorial, first-launch, head-start, dash, resurrect and reset events. It also
 * forwards pause calls to GUIPauseControl and ammo-button calls to a GamePurchaseButton. Each
 * Is…Shown property stores a flag and, when set true, activates its object and restarts that
 * object's UIScreenPosition tween from the beginning; setting it false just deactivates the
 * object. Handlers are attached in OnEnable and removed in OnDisable using the same notification
 * keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIGameScreenControlsManager : SingletonMonoBehaviour<GUIGameScreenControlsManager>
{
	[SerializeField]
	private GameObject mayhemControl;
	[SerializeField]
	private GameObject pauseControl;
	[SerializeField]
	private GameObject coinsControl;
	[SerializeField]
	private GameObject gemsControl;
	[SerializeField]
	private GameObject ammoControl;
	[SerializeField]
	private GameObject scoresControl;
	[SerializeField]
	private GameObject missionControl;
	[SerializeField]
	private GamePurchaseButton buyAmmoButton;
	private bool isMayhemControlShown;
	private bool isPauseControlShown;
	private bool isCoinsControlShown;
	private bool isGemsControlShown;
	private bool isAmmoControlShown;
	private bool isScoresControlShown;
	private GUIScreen gameScreen;

	/// <summary>
	/// Unlike the combo view, these setters have no change check: assigning true again replays the
	/// slide-in tween. A null control is skipped, but the flag still changes. Showing needs a
	/// UIScreenPosition component on the object.
	/// </summary>
	private bool IsMayhemControlShown
	{
		get
		{
			return this.isMayhemControlShown;
		}
		set
		{
			this.isMayhemControlShown = value;
			if (value)
			{
				if (this.mayhemControl != null)
				{
					this.mayhemControl.gameObject.SetActive(true);
					UITween tween = this.mayhemControl.GetComponent<UIScreenPosition>().tween;
					tween.ResetToBeginning();
					tween.PlayForward();
				}
			}
			else if (this.mayhemControl != null)
			{
				this.mayhemControl.gameObject.SetActive(false);
			}
		}
	}

	private bool IsPauseControlShown
	{
		get
		{
			return this.isPauseControlShown;
		}
		set
		{
			this.isPauseControlShown = value;
			if (value)
			{
				if (this.pauseControl != null)
				{
					this.pauseControl.gameObject.SetActive(true);
					UITween tween = this.pauseControl.GetComponent<UIScreenPosition>().tween;
					tween.ResetToBeginning();
					tween.PlayForward();
				}
			}
			else if (this.pauseControl != null)
			{
				this.pauseControl.gameObject.SetActive(false);
			}
		}
	}

	private bool IsCoinsControlShown
	{
		get
		{
			return this.isCoinsControlShown;
		}
		set
		{
			this.isCoinsControlShown = value;
			if (value)
			{
				if (this.coinsControl != null)
				{
					this.coinsControl.gameObject.SetActive(true);
					UITween tween = this.coinsControl.GetComponent<UIScreenPosition>().tween;
					tween.ResetToBeginning();
					tween.PlayForward();
				}
			}
			else if (this.coinsControl != null)
			{
				this.coinsControl.gameObject.SetActive(false);
			}
		}
	}

	private bool IsGemsControlShown
	{
		get
		{
			return this.isGemsControlShown;
		}
		set
		{
			this.isGemsControlShown = value;
			if (value)
			{
				if (this.gemsControl != null)
				{
					this.gemsControl.gameObject.SetActive(true);
					UITween tween = this.gemsControl.GetComponent<UIScreenPosition>().tween;
					tween.ResetToBeginning();
					tween.PlayForward();
				}
			}
			else if (this.gemsControl != null)
			{
				this.gemsControl.gameObject.SetActive(false);
			}
		}
	}

	private bool IsAmmoControlShown
	{
		get
		{
			return this.isAmmoControlShown;
		}
		set
		{
			this.isAmmoControlShown = value;
			if (value)
			{
				if (this.ammoControl != null)
				{
					this.ammoControl.gameObject.SetActive(true);
					UITween tween = this.ammoControl.GetComponent<UIScreenPosition>().tween;
					tween.ResetToBeginning();
					tween.PlayForward();
				}
			}
			else if (this.ammoControl != null)
			{
				this.ammoControl.gameObject.SetActive(false);
			}
		}
	}

	private bool IsScoresControlShown
	{
		get
		{
			return this.isScoresControlShown;
		}
		set
		{
			this.isScoresControlShown = value;
			if (value)
			{
				if (this.scoresControl != null)
				{
					this.scoresControl.gameObject.SetActive(true);
					UITween tween = this.scoresControl.GetComponent<UIScreenPosition>().tween;
					tween.ResetToBeginning();
					tween.PlayForward();
				}
			}
			else if (this.scoresControl != null)
			{
				this.scoresControl.gameObject.SetActive(false);
			}
		}
	}

	private void OnEnable()
	{
		TutorialLocomotionAction.OnCollectCoinsActionOpened += TutorialLocomotionAction_OnCollectCoinsActionOpened;
		Actor.ResetToStartEvent += HideGameScreen;
		Actor.ResurrectEvent += EnableAllCustomControls;
		HeadstartPowerup.HeadStartStart += HideGunContent;
		HeadstartPowerup.HeadStartEnd += ShowGunContent;
		// The key is formatted as "OnActivated_Dash"; OnDisable must build the identical string
		// for Remove to detach the handler.
		NotificationCenter.Add(string.Format("{0}_{1}", "OnActivated", AbilityType.Dash), HideGunContent);
		NotificationCenter.Add(string.Format("{0}_{1}", "OnStopped", AbilityType.Dash), ShowGunContent);
		TutorialLocomotionAction.OnTutorialCompleted += TutorialAction_OnTutorialCompleted;
		FirstLaunchSpawner.OnFirstLaunchDone += Handler_FirstLaunchSpawner_OnFirstLaunchDone;
	}

	private void OnDisable()
	{
		TutorialLocomotionAction.OnCollectCoinsActionOpened -= TutorialLocomotionAction_OnCollectCoinsActionOpened;
		Actor.ResetToStartEvent -= HideGameScreen;
		Actor.ResurrectEvent -= EnableAllCustomControls;
		HeadstartPowerup.HeadStartStart -= HideGunContent;
		HeadstartPowerup.HeadStartEnd -= ShowGunContent;
		NotificationCenter.Remove(string.Format("{0}_{1}", "OnActivated", AbilityType.Dash), HideGunContent);
		NotificationCenter.Remove(string.Format("{0}_{1}", "OnStopped", AbilityType.Dash), ShowGunContent);
		TutorialLocomotionAction.OnTutorialCompleted -= TutorialAction_OnTutorialCompleted;
		FirstLaunchSpawner.OnFirstLaunchDone -= Handler_FirstLaunchSpawner_OnFirstLaunchDone;
	}

	/// <summary>
	/// During the tutorial, five controls are hidden; otherwise they are shown and the mission
	/// control is activated, which nothing here deactivates again. The pause control is not
	/// touched.
	/// </summary>
	private void ShowTutorial()
	{
		if (SingletonMonoBehaviour<TutorialManager>.Instance.IsActive)
		{
			this.IsAmmoControlShown = false;
			this.IsCoinsControlShown = false;
			this.IsGemsControlShown = false;
			this.IsMayhemControlShown = false;
			this.IsScoresControlShown = false;
		}
		else
		{
			this.IsAmmoControlShown = true;
			this.IsCoinsControlShown = true;
			this.IsGemsControlShown = true;
			this.IsMayhemControlShown = true;
			this.IsScoresControlShown = true;
			if (missionControl != null)
			{
				missionControl.gameObject.SetActive(true);
			}
		}
		
		// Runs after both branches, so until the first-launch flow completes, mayhem is hidden
		// again even though the branch above may have just started its slide-in.
		if (!FirstLaunchSpawner.IsFirstLaunchFlowCompleted)
		{
			this.IsMayhemControlShown = false;
		}
	}

	/// <summary>
	/// On an Actor reset, visibility is rebuilt from the current tutorial and first-launch state.
	/// </summary>
	private void HideGameScreen()
	{
		this.ShowTutorial();
	}

	/// <summary>
	/// Used for both head-start start and dash activation.
	/// </summary>
	private void HideGunContent()
	{
		this.IsAmmoControlShown = false;
	}

	private void ShowGunContent()
	{
		// Ammo returns only if the game is running, so a head start or dash that ends in another
		// state leaves ammo hidden.
		if (SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning)
		{
			this.IsAmmoControlShown = true;
		}
	}

	private void TutorialLocomotionAction_OnCollectCoinsActionOpened()
	{
		this.IsCoinsControlShown = true;
	}

	private void EnableAllCustomControls()
	{
		this.buyAmmoButton.EnableAllPurchaseTpesButtons();
	}

	/// <summary>
	/// Restores the two controls that ShowTutorial keeps hidden before first launch completes.
	/// </summary>
	private void Handler_FirstLaunchSpawner_OnFirstLaunchDone()
	{
		this.IsMayhemControlShown = true;
		this.IsGemsControlShown = true;
	}

	private void TutorialAction_OnTutorialCompleted()
	{
		// Coins come separately from the collect-coins tutorial step, and mayhem waits for the
		// first-launch event.
		this.IsScoresControlShown = true;
		this.IsGemsControlShown = true;
		this.IsAmmoControlShown = true;
	}

	public void ResumeGame()
	{
		SingletonMonoBehaviour<GUIPauseControl>.Instance.ResumeGame();
	}

	public void SetNeedCountdown()
	{
		SingletonMonoBehaviour<GUIPauseControl>.Instance.SetNeedCountdown();
	}

	/// <summary>
	/// Disables the purchase button's current offer type and slides it out; ShowCustomControls
	/// re-enables that type.
	/// </summary>
	public void HideCustomControls()
	{
		this.buyAmmoButton.DisableBuyAmmoControl();
	}

	public void ShowCustomControls()
	{
		this.buyAmmoButton.EnableBuyAmmoControl();
	}
}
