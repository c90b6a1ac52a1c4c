/*
 * Plays an alpha flash when opened and closes itself when the tween finishes.
 */
using UnityEngine;

public class TakePictureEffectPopup : BaseUI
{
    [SerializeField]
    private TweenAlpha AlphaTween;
    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);
        AlphaTween.AddOnFinished(CloseWindow);
        AlphaTween.Play(true);
    }
    public override void UpdateUI()
    {
    }

    private void CloseWindow()
    {
        AlphaTween.ResetToBeginning();
        // Removing the finished callbacks stops each Open from stacking another CloseWindow call.
        AlphaTween.RemoveAllOnFinished();
        CloseAndNoOpenPreWind();
    }
}
