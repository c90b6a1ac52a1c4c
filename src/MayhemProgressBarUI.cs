/*
 * A vertical meter made of a base bar and an overlay bar. Setting Progress clamps it to the range
 * 0 to 1. A drop resizes both bars at once through UpdateProgress. A rise runs MayhemAnimation,
 * which flashes the overlay white at the new height, fades it to the bar color and then grows the
 * base bar to match. Only one animation coroutine is kept: a new rise restarts it, and a drop
 * cancels it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MayhemProgressBarUI : MonoBehaviour
{
    [SerializeField]
    Image           progressBar;

    [SerializeField]
    Image           overlayProgressBar;

    [SerializeField]
    Vector2 barDimensions;

    [SerializeField]
	int minYDimension;

    [SerializeField]
    int fillOffset = 5;

    [SerializeField]
    private float mayhemPointsAnimDelay = .5f;

    Coroutine mayhemAnimationRoutine;

    float progress;

    public float Progress
    {
        get { return progress; }
        set
        {
            // Out-of-range values are clamped without resizing or animating. For example, 1.2
            // stores 1 and leaves the bar height as it was, and -0.1 stores 0 and only hides the
            // bar.
            if(value < 0)
            {
                progress = 0;
            }
            else
            {
                if(value > 1)
                {
                    progress = 1;
                }
                else
                {
                    float oldVal = progress;
                    
                    progress = value;
                    
                    if(progress < oldVal)
                    {
                        UpdateProgress();
                    }
                    else
                    {
                        // An equal value does nothing, so an unchanged per-frame write does not
                        // restart the animation.
                        if(progress - oldVal > float.Epsilon)
                        {
                            HandleOnMayhemPointsIncreased();
                        }
                    }
                }
            }

            if(progress < float.Epsilon)
            {
                IsShown = false;
            }
        }
    }

    bool isShown;

    bool IsShown
    {
        get { return isShown; }
        set
        {
            // The guard skips SetActive calls when visibility is unchanged.
            if(isShown != value)
            {
                isShown                                 = value;
                progressBar.gameObject.SetActive(       value );
                overlayProgressBar.gameObject.SetActive(value );
            }
        }
    }

    public void RepositionForCell(LayoutCellInfo info)
    {
        // For example, a 100x400 cell with fillOffset 5 gives bar dimensions (90, 390) and a local
        // y of -200 + 5 = -195.
        barDimensions           = new Vector2(info.cellRect.width - 2 * fillOffset, info.cellRect.height - 2 * fillOffset);
        transform.localPosition = new Vector3(0, -info.cellRect.height / 2 + fillOffset, 0);
    }

    void Awake()
    {
        progressBar.gameObject.SetActive        (false);
        overlayProgressBar.gameObject.SetActive (false);
    }

    public void Show()
    {
        IsShown = true;
    }

    public void Hide()
    {
        IsShown = false;
    }

    public void SetColor(Color newColor)
    {
        progressBar.color = newColor;
    }

    void HandleOnMayhemPointsIncreased()
    {
        if(mayhemAnimationRoutine != null)
        {
            StopCoroutine(mayhemAnimationRoutine);
        }
        mayhemAnimationRoutine = StartCoroutine(MayhemAnimation());
    }

    void UpdateProgress()
    {
        if(mayhemAnimationRoutine != null)
        {
            StopCoroutine(mayhemAnimationRoutine);
            mayhemAnimationRoutine = null;
            // An interrupted animation may have left the overlay white or mid-fade, so its color
            // and visibility are resynced with the base bar.
            overlayProgressBar.color = progressBar.color;
            overlayProgressBar.gameObject.SetActive(isShown);
        }
        // The height is floored at minYDimension. For example, 390 * 0.25 gives 97.5, and the
        // local y of -194 + 97.5/2 = -145.25 moves with the height.
        float nextYDimension                        = barDimensions.y * Progress;
        var   overlayBarDimension                   = overlayProgressBar.rectTransform;
        overlayBarDimension.sizeDelta               = new Vector2(barDimensions.x, nextYDimension < minYDimension ? minYDimension : nextYDimension);
        progressBar.rectTransform.sizeDelta         = overlayBarDimension.sizeDelta;
		overlayBarDimension.SetLocalPositionY		(-194+ (overlayProgressBar.rectTransform.sizeDelta.y)/2);
        progressBar.rectTransform.SetLocalPositionY (((progressBar.rectTransform.sizeDelta.y)/2)-194);
        // Progress dropping to zero hides both bars here.
        IsShown                                     = (Progress > float.Epsilon);
    }

	IEnumerator MayhemAnimation()
    {
        // Timeline: the overlay shows white at the new height at once, waits one delay, fades over
        // one delay and waits again, and then the base bar jumps to the same height.
        overlayProgressBar.color                = Color.white;

        // The target height is computed once, so a later rise must restart this routine and a drop
        // must stop it.
        float nextYDimension                        = barDimensions.y * Progress;

        overlayProgressBar.rectTransform.sizeDelta  = new Vector2(barDimensions.x, nextYDimension < minYDimension ? minYDimension : nextYDimension);
		overlayProgressBar.rectTransform.SetLocalPositionY(((overlayProgressBar.rectTransform.sizeDelta.y)/2)-194);
        if(Progress > float.Epsilon)
        {
            overlayProgressBar.gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(mayhemPointsAnimDelay);
        TweenColor.SetColor(overlayProgressBar.gameObject, progressBar.color, mayhemPointsAnimDelay);      
        yield return new WaitForSeconds(mayhemPointsAnimDelay);

        progressBar.rectTransform.sizeDelta = new Vector2( barDimensions.x, nextYDimension < minYDimension ? minYDimension : nextYDimension );
		progressBar.rectTransform.SetLocalPositionY(((progressBar.rectTransform.sizeDelta.y)/2)-194);
        if(Progress > float.Epsilon)
        {
            progressBar.gameObject.SetActive(true);
            // Assigning the field directly bypasses the IsShown setter, so the overlay's
            // visibility is left as it is.
            isShown = true;
        }
        
        yield return null;
    }
}
