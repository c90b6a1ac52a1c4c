/*
 * Handles the Android back key, read as KeyCode.Escape, by closing or going back from whatever
 * screen UIManager reports as current. Update ignores repeat presses for half a second. Send then
 * picks the action from the current screen's ID, with a separate branch for screens whose ID name
 * contains "Popup".
 */
using System;
using UnityEngine;

public class BackBtnBehaviourAndroid : MonoBehaviour
{
	private bool isDown;
	private float downTime;
	
	void Start()
	{
		
	}

    //check androidbackbtn keydown.
    //if onpause, check pausePopup, else check gamescreen, else do upper data
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// A press is ignored until the 0.5 s timer below has run out. For example, presses at
			// 0.0 s and 0.3 s trigger one Send, and a press at 0.6 s triggers another.
			if (isDown)
			{ //already pressed a key within 0.5 seconds -> return
				return;
			}
			downTime = 0.5f; //0.5 seconds count down
			isDown = true;

			Send();

		}
		
		if (downTime > 0)
		{
			downTime -= Time.deltaTime;
		} else
		{ //timer over - able to press keyboard escape key again
			isDown = false;
		}
	}
	protected void Send()
	{
		if (UIManager.Instance.CurrentScreen == null)
		{
			return;
		}
		
		var currentUIScreen = UIManager.Instance.CurrentScreen;
		// Popups are sorted out by the text of their enum name, so a new popup ID must contain
		// "Popup" to take this branch.
		if (currentUIScreen.ID.ToString().Contains("Popup"))
		{
			switch (currentUIScreen.ID)
			{
			case UIScreens.SecondChancePopup: 
			case UIScreens.SecondChanceVideoPopup: 
				// Second-chance and pause popups ignore the back key.
				break;
			
			case UIScreens.PausePopup: 
			case UIScreens.ChallgePausePopup: 
			case UIScreens.DaillyPausePopup: 
				break;
			
            case UIScreens.QuestionnaireUI:
                (currentUIScreen as QuestionnaireUI).closeTweenPosition.PlayForward();
                break;

            case UIScreens.MiniBankDoublePopup:
                ( (MiniBankDoublePopup)currentUIScreen).ClosePopup(null);
                break;

            case UIScreens.MiniBankPopup:
                ((MiniBankPopup)currentUIScreen).CloseButtonClicked(null);
                break;

            default: 
				BaseUI preWindow = UIManager.Instance.GetPreWindow();
				// Returning to a pause screen reopens it and pops the stack. Any other earlier
				// window becomes current again without being reopened.
				if (UIManager.Instance.HasPause(preWindow.ID))
				{
					preWindow.Open(true);
					UIManager.Instance.RemoveAtStack();
				}
				else
				{
					currentUIScreen.CloseAndNoOpenPreWind(false);
					UIManager.Instance.CurrentScreen = preWindow;
				}
				break;
			}
			return;
		}

		switch (currentUIScreen.ID)
		{
		case UIScreens.PreGameUI:
		case UIScreens.PreGameOldUI:
		case UIScreens.FirstLaunchUI:
			break;
        case UIScreens.QuestionnaireUI:
            (currentUIScreen as QuestionnaireUI).closeTweenPosition.PlayForward();
            break;

        case UIScreens.GameOverUI:
			UIManager.Get(UIScreens.MapUI).Open(true);
			break;
		
		case UIScreens.GameUI: 
			// Pausing only happens while the game state is IsRunning and the actor is not fully
			// collided.
			if (SingletonMonoBehaviour<Actor>.Instance.isFullCollided)
				return;
			if (SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState != GameState.IsRunning)
				return;
			UIManager.Get(UIManager.Instance.PauseScreens()).Open(false);
			break;
		
		case UIScreens.MapUI: 
			SkyNet.ShowExit();
			break;
		
		default: 
			UIManager.Instance.GetPreWindow().Open(true);
			UIManager.Instance.RemoveAtStack();
			break;
		}
	}

}
