/*
 * Plays a splash by restarting every active colour tween under tweenRoot together with an optional
 * sound. IsRun reports whether any of those tweens is still active and enabled.
 */
using UnityEngine;

public class GUIEpicTimerSplash : MonoBehaviour
{
    [SerializeField]
    private GameObject tweenRoot;

    [SerializeField]
    private string audioID;

    public bool IsRun
    {
        get
        {
            bool result = false;
            for (int i = 0; i < this.TweenColors.Length; i++)
            {
                UITweenColor uitweenColor = this.TweenColors[i];
                if (uitweenColor.isActiveAndEnabled)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
    }

    private UITweenColor[] TweenColors
    {
        get
        {
            UITweenColor[] result = null;
            if (this.tweenRoot != null)
            {
                // Searched again on each access and skipping inactive children, so only tweens
                // that are currently active get restarted or counted.
                result = this.tweenRoot.GetComponentsInChildren<UITweenColor>(false);
            }
            return result;
        }
    }

    private string AudioID
    {
        get
        {
            return this.audioID;
        }
    }

    public void RunSplashAnimation()
    {
        for (int i = 0; i < this.TweenColors.Length; i++)
        {
            UITweenColor uitweenColor = this.TweenColors[i];
            uitweenColor.ResetToBeginning();
            uitweenColor.PlayForward();
        }
        if (!string.IsNullOrEmpty(this.AudioID) && this.AudioID.Length > 0)
        {
            SoundsManager.Play(this.AudioID);
        }
    }

    public void StopAnimation()
    {
        // Only the sound is stopped here; the colour tweens are left running.
        if (!string.IsNullOrEmpty(this.AudioID))
        {
            SoundsManager.Stop(this.AudioID, 0f);
        }
    }
}
