/*
 * Info bar whose counter mirrors the profile's gem count. It refreshes on each
 * Profile.OnGemsChanged while enabled and logs taps on its add button.
 */
using System;

public class GUIGemsInfoBar : GUIStoreInfoBar
{
    protected override void OnEnable()
    {
        base.OnEnable();
        Profile.OnGemsChanged += new Action(this.Handled_Profile_OnGemsChanged);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Profile.OnGemsChanged -= new Action(this.Handled_Profile_OnGemsChanged);
    }

    private void Handled_Profile_OnGemsChanged()
    {
        this.CurrencyValueChanged();
    }

    protected override void AddButtonAction()
    {
        if (UIManager.Instance.CurrentScreen != null)
        {
            if (UIManager.Instance.CurrentScreen.ID == UIScreens.HeroesUI)
            {
                // The key is screen+gun.PLUS_GEMS on the heroes screen and screen.PLUS_GEMS
                // elsewhere; with no current screen nothing is logged.
                DlogManager.DlogButtonOnClick(string.Format("{0}{1}.{2}", UIManager.Instance.CurrentScreen.ID, SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID, DlogManager.PLUS_GEMS));
            }
            else
            {
                DlogManager.DlogButtonOnClick(string.Format("{0}.{1}", UIManager.Instance.CurrentScreen.ID, DlogManager.PLUS_GEMS));
            }
        }
    }

    protected override void CurrencyValueChanged()
    {
        this.Counter.SetValue(SingletonMonoBehaviour<Profile>.Instance.Gems, false);
    }
}
