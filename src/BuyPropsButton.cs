/*
 * A toggle-style purchase button whose look follows its pressed state. Pressing recolors the top
 * panel, bottom panel and label, shows a pressed icon, disables the Button component so it cannot
 * be clicked again, and raises OnPressed. Awake forces the unpressed look, and ResetState or
 * RepositionForCell restore the normal colors.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyPropsButton : MonoBehaviour
{
    [System.Serializable]
    public enum AnchorPositions
    {
        Top,
        Middle,
        Bottom
    }

    [SerializeField]
    private UnityEngine.UI.Image topPanel;
    [SerializeField]
    private UnityEngine.Color topPanelColor;
    [SerializeField]
    private UnityEngine.Color topPanelColorPressed;
    [SerializeField]
    private UnityEngine.UI.Image bottomPanel;
    [SerializeField]
    private UnityEngine.Color bottomPanelColor;
    [SerializeField]
    private UnityEngine.Color bottomPanelColorPressed;
    [SerializeField]
    private UnityEngine.UI.Text labelText;
    [SerializeField]
    private UnityEngine.Color labelTextColor;
    [SerializeField]
    private UnityEngine.Color labelTextColorPressed;
    [SerializeField]
    private AnchorPositions anchor;
    [SerializeField]
    private UnityEngine.UI.Button buttonClick;

    [SerializeField]
    private GameObject pressedIcon;

    public event System.Action OnPressed;

    private bool isPressed;

    private bool isFreeUseAvailable;

    /// <summary>
    /// Every assignment reapplies the visuals, even when the value is unchanged. Assigning true
    /// raises OnPressed each time, and assigning false raises nothing.
    /// </summary>
    public bool IsPressed
    {
        get
        {
            return isPressed;
        }
        set
        {
            isPressed = value;
            buttonClick.enabled = !value;
            pressedIcon.SetActive(value);

            if (value)
            {
                topPanel.color = topPanelColorPressed;
                bottomPanel.color = bottomPanelColorPressed;
                labelText.color = labelTextColorPressed;
                if (OnPressed != null)
                {
                    OnPressed();
                }
            }
            else
            {
                topPanel.color = topPanelColor;
                bottomPanel.color = bottomPanelColor;
                labelText.color = labelTextColor;
            }
        }
    }

    public bool IsFreeUseAvailable
    {
        get
        {
            return isFreeUseAvailable;
        }
        // Only the bottom panel is recolored: true gives it the top panel's pressed color and
        // false its normal color. The label, the top panel and the pressed state are left as they
        // are.
        set
        {
            if (value == true)
            {
                bottomPanel.color = topPanelColorPressed;
            }
            else
            {
                bottomPanel.color = bottomPanelColor;
            }
        }
    }

    public UnityEngine.UI.Image TopPanel
    {
        get { return topPanel; }
    }

    public UnityEngine.UI.Text LabelText
    {
        get { return labelText; }
    }

    public UnityEngine.UI.Button button
    {
        get { return buttonClick; }
    }

    /// <summary>
    /// The cell info is not read. The anchor is set to Middle and the unpressed colors are
    /// reapplied.
    /// </summary>
    public void RepositionForCell(LayoutCellInfo info)
    {
        anchor = BuyPropsButton.AnchorPositions.Middle;
        UpdatePanel();
    }

    /// <summary>
    /// Runs ResetState so the pressed icon starts hidden, the Button enabled and the normal colors
    /// in place. The serialized references must already be assigned at this point.
    /// </summary>
    void Awake()
    {
        ResetState();
    }

    public void ResetState()
    {
        IsPressed = false;
    }

    /// <summary>
    /// Restores the normal colors without changing isPressed, the Button's enabled state or the
    /// pressed icon.
    /// </summary>
    void UpdatePanel()
    {
        topPanel.color = topPanelColor;
        bottomPanel.color = bottomPanelColor;
        labelText.color = labelTextColor;
    }

}
