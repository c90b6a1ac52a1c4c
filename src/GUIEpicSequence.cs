/*
 * Base for epic title sequences: each one carries a serialized EpicTitleId used for lookup, and
 * its virtual members do nothing by default.
 */
using UnityEngine;
using System;

public abstract class GUIEpicSequence : MonoBehaviour 
{
    [SerializeField]
    private EpicTitleId epicTitleId;
	
	public EpicTitleId EpicTitleId { get { return epicTitleId; } }
	
	/// <summary>
	/// Run in both subclasses calls this after playback ends.
	/// </summary>
	public static void CompleteTimer()
	{
		GameStateMachine.Instance.Resume();
		ScreenShotManager.Instance.Hide();		
		ThirdPersonCameraControl.Instance.EnableCamera();
	}
	
	public virtual void Stop() {}
    public virtual void Run(bool ignoreGameState = false) {}
	public virtual void Play(Action onFinished = null, bool forsePlay = false) {}
	public virtual void Clean() {}
    public virtual void PreloadIcons() {}
}
