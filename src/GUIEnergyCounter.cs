/*
 * Shows the current energy and its maximum as two labels, such as "12" and "/20", placed side by
 * side and centred as a pair. OnEnable refreshes both labels and subscribes to energy changes and
 * to the energy booster's level changes, which move the maximum; OnDisable removes both handlers.
 * Each label update re-runs UpdatePositions, which also reports the pair's width, capped by the
 * layout cell, through ControlSize.
 */
using System;
using UnityEngine;

public class GUIEnergyCounter : GUIControl, ILayoutCellHandler
{
    [SerializeField]
    private tk2dTextMesh currentValeLabel;

    [SerializeField]
    private tk2dTextMesh maxValeLabel;

    [SerializeField]
    private float offset;

    private Transform cachedTransform;

    /// <summary>
    /// Cell width from RepositionForCell. It stays 0 until that call, and while it is 0 ControlSize
    /// is 0.
    /// </summary>
    private float maxLenghtForText;

    [Button]
    public string Button = "DebugPrice";

    public float ControlSize { get; set; }

    public Transform CachedTransform
    {
        get
        {
            if (this.cachedTransform == null)
            {
                this.cachedTransform = base.transform;
            }
            return this.cachedTransform;
        }
    }

    private tk2dTextMesh CurrentValeLabel
    {
        get
        {
            return this.currentValeLabel;
        }
    }

    private tk2dTextMesh MaxValeLabel
    {
        get
        {
            return this.maxValeLabel;
        }
    }

    public void RepositionForCell(LayoutCellInfo info)
    {
        this.maxLenghtForText = info.cellRect.width;
    }

    private void Awake()
    {
        this.UpdatePositions();
    }

    private void OnEnable()
    {
        this.UpdateCurrentValue();
        this.UpdateMaxValue();
        EnergyManager.OnEnergyAmountWasChanged += new Action(this.Handler_EnergyManager_OnEnergyAmountWasChanged);
        SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.Energy).OnLevelChanged += new Action(this.Handler_BoosterShopItem_LevelChanged);
    }

    private void OnDisable()
    {
        EnergyManager.OnEnergyAmountWasChanged -= new Action(this.Handler_EnergyManager_OnEnergyAmountWasChanged);
        SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.Energy).OnLevelChanged -= new Action(this.Handler_BoosterShopItem_LevelChanged);
    }

    private void Handler_EnergyManager_OnEnergyAmountWasChanged()
    {
        this.UpdateCurrentValue();
    }

    private void Handler_BoosterShopItem_LevelChanged()
    {
        this.UpdateMaxValue();
    }

    private void UpdateCurrentValue()
    {
        // Energy is floored for display, so 7.9 shows as 7.
        this.CurrentValeLabel.text = Mathf.FloorToInt(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount).ToString();
        this.UpdatePositions();
    }

    private void UpdateMaxValue()
    {
        // The booster level can change the full amount, so the max label is rebuilt from
        // EnergyFullAmount with a leading slash.
        this.MaxValeLabel.text = this.MaxValueStringFromValue(Mathf.FloorToInt(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyFullAmount).ToString());
        this.UpdatePositions();
    }

    private string MaxValueStringFromValue(string maxValue)
    {
        return "/" + maxValue;
    }

    private void DebugPrice()
    {
        this.UpdatePositions();
    }

    private void UpdatePositions()
    {
        float totalWidth = this.CurrentValeLabel.CurrentMeshBounds.size.x + this.MaxValeLabel.CurrentMeshBounds.size.x;
        // ControlSize is the smaller of the labels' total width and the cell width, so text wider
        // than the cell reports the cell width.
        this.ControlSize = ((this.maxLenghtForText > totalWidth) ? totalWidth : this.maxLenghtForText);
        // Offsets centre the pair on the origin. For widths 30 and 20 the total is 50, so the
        // current label goes to x = -10 and the max label to x = 15; with meshes centred on their
        // positions, the two meet at x = 5.
        this.CurrentValeLabel.transform.SetLocalPositionX((this.CurrentValeLabel.CurrentMeshBounds.size.x - totalWidth) * 0.5f);
        this.MaxValeLabel.transform.SetLocalPositionX((totalWidth - this.MaxValeLabel.CurrentMeshBounds.size.x) * 0.5f);
    }
}
