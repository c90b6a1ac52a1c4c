/*
 * Decides when to push an upgrade offer after repeated triggers. SetPushNumber raises a stored
 * counter. Once that counter passes a stored threshold, OpenBuyPush raises the threshold by one
 * and opens either the role upgrade popup for the current gun or a props upgrade popup for a
 * random upgradable shop item. Both values live in CustomPlayerPrefs, and the counter goes back to
 * zero only when a popup is opened.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuyPushManager : MonoBehaviour
{
    const string OVER_NUMBER = "over_number";
    const string OVER_OPENED_NUMBER = "over_opened_number";
    const int MAX_LEVEL = 5;

    public MainMenuWeaponSwitchControl switchControl;

    private static BuyPushManager instance;
    /// <summary>
    /// Triggers counted since the last popup; starts at 0.
    /// </summary>
    int OverNumber
    {
        get { return CustomPlayerPrefs.GetInt(OVER_NUMBER, 0); }
    }

    /// <summary>
    /// Count the trigger total must exceed; starts at 2 and grows by one on each qualifying call,
    /// so with defaults the third SetPushNumber call makes OpenBuyPush act, and after a popup four
    /// more are needed.
    /// </summary>
    int OverOpenedNumber
    {
        get { return CustomPlayerPrefs.GetInt(OVER_OPENED_NUMBER, 2); }
    }

    public static BuyPushManager Instance
    {
        get
        {
            // Reuses a scene object named BuyPushManager if one exists, otherwise creates that
            // object with this component.
            if (instance == null)
            {
                GameObject Prog = GameObject.Find("BuyPushManager");
                if (Prog == null)
                {
                    Prog = new GameObject("BuyPushManager");
                    instance = Prog.AddComponent<BuyPushManager>();
                }
                else
                    instance = Prog.GetComponent<BuyPushManager>();
            }
            return instance;
        }
    }
    public void OpenBuyPush()
    {
        if (OverNumber > OverOpenedNumber)
        {
            // The threshold rises even when neither popup ends up opening.
            CustomPlayerPrefs.SetInt(OVER_OPENED_NUMBER, OverOpenedNumber + 1, true);
            // Random.value lies in 0..1, so this is a roughly even chance; players below node 10
            // never get the role offer.
            bool isRole = 10 * Random.value > 5.0f;
            if (Profile.Instance.CurrentNode < 10)
                isRole = false;
            if (isRole)
            {
                List<ShootingGun> RoleItems = new List<ShootingGun>();
                Gun item = GunViewController.Instance.GetGunByID(GunViewController.Instance.CurrentGunID);
                // Only a bought gun below level 5 qualifies; otherwise the props offer is tried
                // instead.
                if (item.IsBought && item.Level < MAX_LEVEL)
                {
                    UIManager.Get(UIScreens.UpgradeRolePopup).Open(false);
                    CustomPlayerPrefs.SetInt(OVER_NUMBER, 0, true);
                    return;
                }
            }
            List<ShopItem> ItemsLev = new List<ShopItem>();
            foreach (UpgradableShopItem item in ShopManager.Instance.ItemsPurchases)
            {
                if (!item.IsMaxLevelReached)
                {
                    ItemsLev.Add(item);
                }
            }
            int LevCount = ItemsLev.Count;
            if (LevCount > 0)
            {
                int k = Random.Range(0, LevCount);
                PropsUpgradePopup propsUpradeWindow = UIManager.Get(UIScreens.PropsUpgradePopup) as PropsUpgradePopup;
                if (propsUpradeWindow != null)
                {
                    propsUpradeWindow.shopItem = ItemsLev[k];
                    propsUpradeWindow.Open(false);
                    CustomPlayerPrefs.SetInt(OVER_NUMBER, 0, true);
                }
            }
        }
    }
    public void SetPushNumber()
    {
        CustomPlayerPrefs.SetInt(OVER_NUMBER, OverNumber + 1, true);
    }
}
