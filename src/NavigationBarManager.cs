/*
 * Runs the top bar that shows coins, gems and energy. Each plus button opens the matching purchase
 * screen, the back button steps back through the UI stack, and every press is logged through
 * DlogManager. While enabled, it keeps the counters current through change events from Profile and
 * EnergyManager. It also exposes the counter transforms and a set of tweens for each currency that
 * other code can play.
 */
using UnityEngine;
using UnityEngine.UI;

public class NavigationBarManager : BaseUI
{
    [SerializeField]
    public GameObject upBackButton;
    [SerializeField]
    GameObject ImageTask;
    [SerializeField]
    GameObject addCoins;
    [SerializeField]
    GameObject addDiamond;
    [SerializeField]
    GameObject addEnergy;
    [SerializeField]
    public Text title;
    [SerializeField]
    Text coins;
    [SerializeField]
    Text gems;
    [SerializeField]
    Text energy;

    [SerializeField]
    Transform coinsTransform;
    [SerializeField]
    Transform gameTransform;
    [SerializeField]
    Transform energyTransform;

    [SerializeField]
    UITweenScale coinsIcoAnimation;
    [SerializeField]
    UITweenRotation coinsPurchaseRotation;
    [SerializeField]
    UITweenScale coinsPurchaseScale;
    [SerializeField]
    UITweenScale gemsIcoAnimation;
    [SerializeField]
    UITweenRotation gemsPurchaseRotation;
    [SerializeField]
    UITweenScale gemsPurchaseScale;
    [SerializeField]
    UITweenScale energyIcoAnimation;
    [SerializeField]
    UITweenRotation energyPurchaseRotation;
    [SerializeField]
    UITweenScale energyPurchaseScale;

    /// <summary>
    /// Read-only access to the serialized counter transforms.
    /// </summary>
    public Transform CoinsTransform
    {
        get
        {
            return coinsTransform;
        }
    }
    public Transform GameTransform
    {
        get
        {
            return gameTransform;
        }
    }
    public Transform EnergyTransform
    {
        get
        {
            return energyTransform;
        }
    }

    void Start()
    {
        // Start runs once per component, so these += subscriptions are not stacked when the bar is
        // re-enabled.
        UIEventListener.Get(upBackButton).onClick += OnUpBackButton;
        UIEventListener.Get(addCoins).onClick += OnAddCoins;
        UIEventListener.Get(addDiamond).onClick += OnAddDiamond;
        UIEventListener.Get(addEnergy).onClick += OnAddEnergy;
        // Closing the bar through BaseUI deactivates its GameObject.
        OnClose += bar => bar.gameObject.SetActive(false);
    }

    void OnAddEnergy(GameObject go)
    {
        // Does nothing when the energy screen is already current.
        if (UIManager.Instance.CurrentScreen.ID != UIScreens.EnergyUI)
        {
            // From the heroes screen the log label is prefixed with the current gun ID, e.g. gun 3
            // gives "3-" followed by PLUS_ENERGY, and the screen opens with Open(false).
            if (UIManager.Instance.CurrentScreen.ID == UIScreens.HeroesUI)
            {
                DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, string.Format("{0}-{1}", GunViewController.Instance.CurrentGunID, DlogManager.PLUS_ENERGY));
                UIManager.Get(UIScreens.EnergyUI).Open(false);
            }
            else
            {
                DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, DlogManager.PLUS_ENERGY);
                // Coming from the gems or coins screen also calls RemoveAtStack after opening,
                // unlike other screens.
                if (UIManager.Instance.CurrentScreen.ID == UIScreens.GemsUI || UIManager.Instance.CurrentScreen.ID == UIScreens.CoinsUI)
                {
                    UIManager.Get(UIScreens.EnergyUI).Open(true);
                    UIManager.Instance.RemoveAtStack();
                }
                else
                {
                    UIManager.Get(UIScreens.EnergyUI).Open(true);

                }
            }

        }
    }

    /// <summary>
    /// Same routing as OnAddEnergy with the gems screen as target; the coins and energy screens
    /// take the RemoveAtStack path.
    /// </summary>
    void OnAddDiamond(GameObject go)
    {
        if (UIManager.Instance.CurrentScreen.ID != UIScreens.GemsUI)
        {
            if (UIManager.Instance.CurrentScreen.ID == UIScreens.HeroesUI)
            {
                DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, string.Format("{0}-{1}", GunViewController.Instance.CurrentGunID, DlogManager.PLUS_GEMS));
                UIManager.Get(UIScreens.GemsUI).Open(false);
            }
            else
            {
                DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, DlogManager.PLUS_GEMS);
                if (UIManager.Instance.CurrentScreen.ID == UIScreens.CoinsUI || UIManager.Instance.CurrentScreen.ID == UIScreens.EnergyUI)
                {
                    UIManager.Get(UIScreens.GemsUI).Open(true);
                    UIManager.Instance.RemoveAtStack();
                }
                else
                {
                    UIManager.Get(UIScreens.GemsUI).Open(true);

                }
            }

        }
    }

    /// <summary>
    /// Same routing for the coins screen; the gems and energy screens take the RemoveAtStack path.
    /// </summary>
    void OnAddCoins(GameObject go)
    {
        if (UIManager.Instance.CurrentScreen.ID != UIScreens.CoinsUI)
        {
            if (UIManager.Instance.CurrentScreen.ID == UIScreens.HeroesUI)
            {
                DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, string.Format("{0}-{1}", GunViewController.Instance.CurrentGunID, DlogManager.PLUS_COINS));
                UIManager.Get(UIScreens.CoinsUI).Open(false);
            }
            else
            {
                DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, DlogManager.PLUS_COINS);
                if (UIManager.Instance.CurrentScreen.ID == UIScreens.GemsUI || UIManager.Instance.CurrentScreen.ID == UIScreens.EnergyUI)
                {
                    UIManager.Get(UIScreens.CoinsUI).Open(true);
                    UIManager.Instance.RemoveAtStack();
                }
                else
                {
                    UIManager.Get(UIScreens.CoinsUI).Open(true);

                }
            }

        }
    }

    /// <summary>
    /// Logs with the gun prefix on the heroes screen, as the plus buttons do.
    /// </summary>
    void OnUpBackButton(GameObject obj)
    {
        if (UIManager.Instance.CurrentScreen.ID == UIScreens.HeroesUI)
        {
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, string.Format("{0}-{1}", GunViewController.Instance.CurrentGunID, DlogManager.UP_BACK));
        }
        else
        {
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, DlogManager.UP_BACK);
        }
        // The previous window is opened before RemoveAtStack runs, then the back sound plays.
        UIManager.Instance.GetPreWindow().Open(true);
        UIManager.Instance.RemoveAtStack();
        SoundsManager.Play("NavigationBack");
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Counters are set here because no change events are received while disabled; energy is
        // truncated, so 4.8 shows as 4.
        coins.text = Profile.Instance.Coins.ToString();
        gems.text = Profile.Instance.Gems.ToString();
        energy.text = ((int)EnergyManager.Instance.EnergyAmount).ToString();

        Profile.OnCoinsChanged += SetCoins;
        Profile.OnGemsChanged += SetGems;
        EnergyManager.OnEnergyAmountWasChanged += SetEnergy;
    }

    /// <summary>
    /// Unsubscribes so the static events keep no reference to a disabled bar.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();
        Profile.OnCoinsChanged -= SetCoins;
        Profile.OnGemsChanged -= SetGems;
        EnergyManager.OnEnergyAmountWasChanged -= SetEnergy;
    }

    /// <summary>
    /// Each reset comes before its play, so a repeat call restarts the icon, rotation and scale
    /// tweens from the start.
    /// </summary>
    public void PlayCoinsAnimation()
    {
        coinsIcoAnimation.ResetToBeginning();
        coinsIcoAnimation.PlayForward();
        coinsPurchaseRotation.ResetToBeginning();
        coinsPurchaseRotation.PlayForward();
        coinsPurchaseScale.ResetToBeginning();
        coinsPurchaseScale.PlayForward();
    }
    /// <summary>
    /// Same three-tween sequence for the gems icon.
    /// </summary>
    public void PlayGemsAnimation()
    {
        gemsIcoAnimation.ResetToBeginning();
        gemsIcoAnimation.PlayForward();
        gemsPurchaseRotation.ResetToBeginning();
        gemsPurchaseRotation.PlayForward();
        gemsPurchaseScale.ResetToBeginning();
        gemsPurchaseScale.PlayForward();
    }
    /// <summary>
    /// Same three-tween sequence for the energy icon.
    /// </summary>
    public void PlayEnergyAnimation()
    {
        energyIcoAnimation.ResetToBeginning();
        energyIcoAnimation.PlayForward();
        energyPurchaseRotation.ResetToBeginning();
        energyPurchaseRotation.PlayForward();
        energyPurchaseScale.ResetToBeginning();
        energyPurchaseScale.PlayForward();
    }

    /// <summary>
    /// Handlers for the change events; each rereads the value from its source rather than taking
    /// event data.
    /// </summary>
    void SetCoins()
    {
        coins.text = Profile.Instance.Coins.ToString();
    }
    void SetGems()
    {
        gems.text = Profile.Instance.Gems.ToString();
    }
    void SetEnergy()
    {
        energy.text = ((int)EnergyManager.Instance.EnergyAmount).ToString();
    }

    /// <summary>
    /// Has no body; the counters are refreshed in OnEnable and by the change events instead.
    /// </summary>
    public override void UpdateUI()
    {
    }
}
