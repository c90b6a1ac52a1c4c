/*
 * A bar whose width follows Progress: the value is clamped to 0..1, optionally remapped by the
 * curve, then scaled by the bar width. Below the minimum width the bar keeps the minimum size and
 * fades in proportionally, reaching full opacity at the fade threshold computed in Awake. On
 * Retina displays the configured dimensions are doubled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreGameProgressBarUI : MonoBehaviour
{
    [SerializeField]
    private Image progressBar;
    [SerializeField]
    private Vector2 barDimensions;
    [SerializeField]
    private int minXDimension;
    [SerializeField]
    private AnimationCurve curve;
    [SerializeField]
    private bool isAnimatingFromCurve = true;

    private float progress;
    private bool isShown;
    private Color tempColor;
    private float fadeAt;

    /// <summary>
    /// Only a change to true touches the GameObject; the bar is deactivated in Awake.
    /// </summary>
    bool IsShown
    {
        get
        {
            return isShown;
        }
        set
        {
            if (isShown != value)
            {
                isShown = value;

                if (isShown)
                {
                    progressBar.gameObject.SetActive(value);
                }
            }
        }
    }

    public float Progress
    {
        get
        {
            return progress;
        }
        // The stored value is the curve output and the getter returns it, so reading Progress back
        // may differ from what was assigned.
        set
        {
            if (value < 0)
            {
                progress = 0;
            }
            else if (value > 1)
            {
                progress = 1;
            }
            else
            {
                progress = value;
            }
            if (isAnimatingFromCurve)
            {
                progress = curve.Evaluate(progress);
            }
            UpdateProgress();
        }
    }

    void Awake()
    {
        if (tk2dSystem.IsRetina)
        {
            barDimensions *= 2f;
            minXDimension *= 2;
        }
        // This is the ratio of minimum to full width: with a width of 400 and a minimum of 20 it
        // is 0.05. Doubling both for Retina leaves the ratio unchanged.
        fadeAt = minXDimension / barDimensions.x;
        progressBar.gameObject.SetActive(false);
    }

    void UpdateProgress()
    {
        // For a width of 400 and Progress 0.5 the bar is 200 wide. At 0.03 the computed 12 falls
        // under the minimum of 20, so the minimum size is used.
        float width = barDimensions.x * Progress;
        IsShown = width > minXDimension;
        progressBar.rectTransform.sizeDelta = new Vector2(IsShown ? width : minXDimension, barDimensions.y);
        UpdateAlpha();
    }

    /// <summary>
    /// Below fadeAt, alpha grows linearly: with fadeAt 0.05, Progress 0.025 gives 0.5. Negative
    /// values give 0.
    /// </summary>
    void UpdateAlpha()
    {
        tempColor = progressBar.color;
        if (Progress > fadeAt)
        {
            tempColor.a = 1;
        }
        else if (Progress <= fadeAt && Progress >= 0)
        {
            tempColor.a = Progress / fadeAt;
        }
        else
        {
            tempColor.a = 0;
        }
        progressBar.color = tempColor;
    }
}
