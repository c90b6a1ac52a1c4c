/*
 * Drives the mayhem meter HUD. While the game state is IsRunning, it copies MayhemMeterManager's
 * progress into the progress bar every frame. It listens for Dash notifications, playing the color
 * and icon tweens in reverse when Dash activates and forward when it stops.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MayhemControl : MonoBehaviour
{
    [SerializeField]
    MayhemProgressBarUI progressBar;

    [SerializeField]
    UITweenColor mayhemColorTween;

    [SerializeField]
    UITweenScale iconBounce;

    [SerializeField]
    Color normalColor = Color.white;

    void Start()
    {
        SetColor( normalColor );
    }

    void OnEnable()
    {
        NotificationCenter.Add("OnActivated_" + AbilityType.Dash,  DashAbility_OnActivated);
        NotificationCenter.Add("OnStopped_" + AbilityType.Dash, DashAbility_OnStopped);
    }

    void OnDisable()
    {
        NotificationCenter.Remove("OnActivated_" + AbilityType.Dash, DashAbility_OnActivated);
        NotificationCenter.Remove("OnStopped_" + AbilityType.Dash, DashAbility_OnStopped);
    }

    void Update()
    {
        if ( GameStateMachine.Instance.CurrentState == GameState.IsRunning )
        {
            // The Progress setter clamps the value and only animates on a change, so writing it
            // every frame is cheap when the value stays the same.
            progressBar.Progress = MayhemMeterManager.Instance.MayhemProgress;
        }
    }
	
	void SetColor( Color c )
	{
		progressBar.SetColor( c );
	}
	
	void DashAbility_OnActivated()
    {
        mayhemColorTween.PlayReverse();
        // PingPong is set before playing so the icon keeps bouncing for the whole dash; OnStopped
        // restores Once.
        iconBounce.style = UITweener.Style.PingPong;
        iconBounce.PlayReverse();
    }
    
    void DashAbility_OnStopped()
    {
        mayhemColorTween.PlayForward();
        mayhemColorTween.enabled = false;
        iconBounce.PlayForward();
		iconBounce.enabled = false;
        iconBounce.style = UITweener.Style.Once;
    }
}
