/*
 * A store hub screen whose buttons open the heroes, boosters, energy, gems and coins screens, each
 * replacing this one. Opening it refreshes a badge with the number of buyable guns. The done
 * button returns to the previous window and pops the UI stack.
 */
using UnityEngine;

public class StoreUI : BaseUI
{
    [SerializeField]
    private GameObject buttonDone;
    [SerializeField]
    private GameObject heroesButton;
    [SerializeField]
    private GameObject boostersButton;
    [SerializeField]
    private GameObject batteriesButton;
    [SerializeField]
    private GameObject gemsButton;
    [SerializeField]
    private GameObject coinsButton;
    [SerializeField]
    private GameObject weaponsRoot;

    [SerializeField]
    private UnityEngine.UI.Text weaponsText;

    void Start()
    {
        // Handlers are added with +=, so any other click handlers on these objects remain.
        UIEventListener.Get(buttonDone).onClick += ClosePopup;
        UIEventListener.Get(heroesButton).onClick += HeroesButtonOnClick;
        UIEventListener.Get(boostersButton).onClick += BoostersButtonOnClick;
        UIEventListener.Get(batteriesButton).onClick += BatteriesButtonOnClick;
        UIEventListener.Get(gemsButton).onClick += GemsButtonOnClick;
        UIEventListener.Get(coinsButton).onClick += CoinsButtonOnClick;
    }

    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);
        SetWeapons();
    }

    /// <summary>
    /// A count of zero hides the badge; any other count is shown as text, so 3 shows "3".
    /// </summary>
    void SetWeapons()
    {
        int weaponsCount = SingletonMonoBehaviour<GunViewController>.Instance.BuyableGunsCount;
        if (weaponsCount == 0)
        {
            weaponsRoot.SetActive(false);
        }
        else
        {
            weaponsRoot.SetActive(true);
            weaponsText.text = weaponsCount.ToString();
        }
    }

    /// <summary>
    /// The previous window is opened first, closing this one, then the stack entry is removed and a
    /// back sound plays.
    /// </summary>
    private void ClosePopup(GameObject obj)
    {
        UIManager.Instance.GetPreWindow().Open(true);
        UIManager.Instance.RemoveAtStack();

        SoundsManager.Play("NavigationBack");
    }

    private void HeroesButtonOnClick(GameObject obj)
    {
        // isStore is set before Open so it is already in place when the heroes screen opens.
        HeroesUI heroesUI = (HeroesUI)UIManager.Get(UIScreens.HeroesUI);
        heroesUI.isStore = true;
        heroesUI.Open(true);
    }

    private void BoostersButtonOnClick(GameObject obj)
    {
        UIManager.Get(UIScreens.BonusesUI).Open(true);

    }

    private void BatteriesButtonOnClick(GameObject obj)
    {
        UIManager.Get(UIScreens.EnergyUI).Open(true);
    }

    private void GemsButtonOnClick(GameObject obj)
    {
        UIManager.Get(UIScreens.GemsUI).Open(true);
    }

    private void CoinsButtonOnClick(GameObject obj)
    {
        UIManager.Get(UIScreens.CoinsUI).Open(true);
    }

    public override void UpdateUI()
    {
    }
}
