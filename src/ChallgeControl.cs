/*
 * Integrates the actor's speed over frame time while the game is running, and shows the truncated
 * total on a label and in the profile. Init shows the control and close hides and resets it.
 */
using UnityEngine;
using UnityEngine.UI;
public class ChallgeControl : MonoBehaviour {
	[SerializeField]
	private Text textScroll;
	private float runDistance=0f;
	internal void close ()
	{
		this.gameObject.SetActive (false);
		textScroll.text = null;
		runDistance = 0f;
		Profile.Instance.CurrentChallgeRun = 0;
	}
	
	internal void Init()
	{
		this.gameObject.SetActive (true);
		RunDistance = 0;
	}
	public int RunDistance {
		set {
			Profile.Instance.CurrentChallgeRun = value;
			textScroll.text = value.ToString ();
		}
	}

	void Update()
	{
		if(GameStateMachine.Instance.CurrentState == GameState.IsRunning)
		{
			runDistance+=Actor.Instance.SpeedController.CurrentSpeed * Time.deltaTime;
			// Casting truncates, so an accumulated 12.9 shows as 12, while the float keeps the
			// fraction for later frames.
			RunDistance = (int)runDistance;
		}
	}
}
