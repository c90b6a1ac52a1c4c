/*
 * Info bar whose counter tracks the player's floored energy. It refreshes on each EnergyManager
 * change while enabled and logs taps on its add button under a key built from the current screen.
 */
using System;
using UnityEngine;

public class GUIEnergyInfoBar : GUIStoreInfoBar
{
    protected override void OnEnable()
    {
        base.OnEnable();
        EnergyManager.OnEnergyAmountWasChanged += new Action(this.Handled_EnergyManager_OnEnergyAmountWasChanged);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EnergyManager.OnEnergyAmountWasChanged -= new Action(this.Handled_EnergyManager_OnEnergyAmountWasChanged);
    }

    private void Handled_EnergyManager_OnEnergyAmountWasChanged()
    {
        this.CurrencyValueChanged();
    }

    protected override void AddButtonAction()
    {
        if (UIManager.Instance.CurrentScreen != null)
        {
            if (UIManager.Instance.CurrentScreen.ID == UIScreens.HeroesUI)
            {
                // On the heroes screen the gun ID is appended directly to the screen ID, giving
                // screen+gun.PLUS_ENERGY; elsewhere the key is screen.PLUS_ENERGY, and nothing is
                // logged when there is no current screen.
                DlogManager.DlogButtonOnClick(string.Format("{0}{1}.{2}", UIManager.Instance.CurrentScreen.ID, SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID, DlogManager.PLUS_ENERGY));
            }
            else
            {
                DlogManager.DlogButtonOnClick(string.Format("{0}.{1}", UIManager.Instance.CurrentScreen.ID, DlogManager.PLUS_ENERGY));
            }
        }
    }

    protected override void CurrencyValueChanged()
    {
        this.Counter.SetValue(Mathf.FloorToInt(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount), false);
    }
}
