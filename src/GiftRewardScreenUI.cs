/*
 * Shows a gift reward over the current UI. UpdateUI subscribes to the reward control's close
 * event, starts the reward, then records and closes every open screen and copies the
 * previous-window stack. When the reward closes, CloseUI unsubscribes, closes itself, reopens the
 * recorded screens, restores the stack and opens oldUI unless it is NONEUI, or BuyRolePopup while
 * freeEnergy is set. freeEnergy and oldUI are reset after each close.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftRewardScreenUI : BaseUI
{
    [SerializeField]
    public GUIOfferGiftRewardControl RewardControl;

    public bool freeEnergy { get; set; }

    public UIScreens oldUI;
    private List<UIScreens> closedScreens;
    private List<BaseUI> mPreWindowStack;

    public override void UpdateUI()
    {
        RewardControl.CloseEvent += CloseUI;
        RewardControl.IniteGiftReward(); 
        CloseOldUIS();
    }

    void CloseUI()
    {
        RewardControl.CloseEvent -= CloseUI;
        CloseAndNoOpenPreWind(true);
        OpenOldUIS();
        if (oldUI != UIScreens.NONEUI)
        {
            if (!freeEnergy || oldUI != UIScreens.BuyRolePopup)
            {
                UIManager.Get(oldUI).Open();
            }
        }

        if (freeEnergy)
        {
            freeEnergy = false;
        }
        
        oldUI = UIScreens.NONEUI;
    }

    void OpenOldUIS()
    {
        if (closedScreens != null)
        {
            for (int i = 0, iMax = closedScreens.Count; i < iMax; i++)
            {
                if (freeEnergy && closedScreens[i] == UIScreens.BuyRolePopup)
                {
                    continue;
                }
                UIManager.Get(closedScreens[i]).Open();
            }
            closedScreens.Clear();
        }
        if (mPreWindowStack != null)
        {
            UIManager.mPreWindowStack = mPreWindowStack;
            mPreWindowStack = null;
        }
    }

    void CloseOldUIS()
    {
        
        // Copied before closing screens, because those closes could change the shared stack;
        // OpenOldUIS puts this copy back.
        mPreWindowStack = new List<BaseUI>(UIManager.mPreWindowStack);
        
        if (UIManager.Instance.screens != null)
        {
            closedScreens = new List<UIScreens>();
            for (int i = 0, iMax = UIManager.Instance.screens.Count; i < iMax; i++)
            {
                BaseUI b = UIManager.GetByOpen(UIManager.Instance.screens[i]);
                if (b != null && b.IsShow)
                {
                    // Ids are recorded once each, so a screen is reopened at most once.
                    if (!closedScreens.Contains(b.ID))
                    {
                        closedScreens.Add(b.ID);
                    }
                    
                    b.CloseAndNoOpenPreWind(false);
                }
            }
        }
    }
}
