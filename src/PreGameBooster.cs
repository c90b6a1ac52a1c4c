/*
 * A pre-game booster slot. A click on its BuyPropsButton first spends one owned booster, otherwise
 * tries a purchase. On success it locks the button in its pressed state and logs a UseBooster
 * event. A failed purchase raises the static OnNoMoney event, and ResetBoosterView undoes both the
 * pressed state and the activation flag. The booster data is looked up from BoosterManager by type
 * on every access.
 */
using System;
using UnityEngine;

public class PreGameBooster : MonoBehaviour
{
    private const int BOOSTER_COUNT_PER_ONE_USE = 1;

    public static event Action OnNoMoney;

    public bool isImmediateConsumption;
    [SerializeField]
    protected BoosterType boosterType;
    [SerializeField]
    private BuyPropsButton button;

    public BoosterShopItem BoosterInfo
    {
        get
        {
            return SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(boosterType);
        }
    }

    void Start()
    {
        UIEventListener.Get(button.button.gameObject).onClick += Button_OnClick;
    }

    /// <summary>
    /// Owned stock takes priority: with AvailableCount 2, one is subtracted and the booster is
    /// flagged active without buying. TryBuy runs only when none is owned, and its result is
    /// returned as is.
    /// </summary>
    bool TryToActivateBooster()
    {
        BoosterInfo.SetPanel(button);
        if (BoosterInfo.AvailableCount > 0)
        {
            SingletonMonoBehaviour<BoosterManager>.Instance.MinusCount(boosterType, BOOSTER_COUNT_PER_ONE_USE);
            BoosterInfo.IsBoosterActivated = true;
            return true;
        }
        bool isSuccess = BoosterInfo.TryBuy();
        if (isSuccess == false)
        {
            FireOnNoMoneyEvent();
        }
        return isSuccess;
    }

    private void FireOnNoMoneyEvent()
    {
        if (OnNoMoney != null)
        {
            OnNoMoney();
        }
    }

    private void Button_OnClick(GameObject obj)
    {
        // Clicks are ignored while the button is pressed, so a booster is used at most once until
        // ResetBoosterView runs.
        if (!button.IsPressed)
        {
            bool isSuccess = TryToActivateBooster();
            if (isSuccess)
            {
                button.IsPressed = true;
                DlogManager.DlogGameEvent(string.Format("UseBooster.{0}", boosterType));
            }
        }
    }

    public void ResetBoosterView()
    {
        if (button.IsPressed)
        {
            button.IsPressed = false;
        }
        BoosterInfo.IsBoosterActivated = false;
    }
}
