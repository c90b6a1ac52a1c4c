/*
 * Shows the gate that locks a map zone and offers two ways to open it: paying a price tier or
 * inviting enough friends. SetUnclockConfig must run before use. It stores the 1-based zone and
 * the price and builds the title, key count and hint text. The layout and both unlock paths depend
 * on whether the zone's last node has completed stars. The friends-left count is recomputed on
 * config and whenever the invited list changes while the popup is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen for unlocking zone.
/// </summary>
public class UnlockAreaPopup : BaseUI
{
    private const string COINS_ICON = "coins_48pt";
    private const string GEMS_ICON = "gems_48pt";
    private const string SWRVE_ZONE_UNLOCK_KEY = "Zone.Unlock.";

    private const string MISSION_MESSAGE = "gui.unlockzone.message_mission";
    private const string COLLECT_MESSAGE = "gui.unlockzone.message_collect";
    private const string KEYS_MESSAGE = "gui.unlockzone.message_keys";
    private const string UNLOCK_MESSAGE = "gui.unlockzone.message_unlock";
    private const string AND_MESSAGE = "gui.unlockzone.message_and";

    private const string FRIENDS_UNLOCK_TEXT = "gui.unlockzone.invitefriends";
    private const string CAN_OPEN_TEXT = "gui.unlockzone.canopentext";
    private const string UNLOCK_TITLE = "gui.unlockzone.title";
    private const string UNLOCK_ZONE = "gui.unlockzone.zone";

    [SerializeField] private GameObject buttonOk;
    [SerializeField] private GameObject inviteMoreFriendsButton;
    [SerializeField] private GameObject payToUnlockButton;


    [SerializeField] private Text titleText;
    [SerializeField] private Text keyCount;
    [SerializeField] private Text unlockForGems;
    [SerializeField] private Text friendsText;

    [SerializeField] private Text hintText;

    [SerializeField] private Image keySprite;
    [SerializeField] private Image icon;

    [SerializeField] private RawImage iconToPreload;
    [SerializeField] private int friendsToInviteCount;

    [SerializeField] private Transform readyRoot;
    [SerializeField] private Transform notReadyRoot;
    [SerializeField] private Transform closeButtonTransform;
    [SerializeField] private List<string> areaSpriteNames;

    /// <summary>
    /// 1-based zone number. Zone controllers and area sprite names are indexed with
    /// ScreenOpenedOnZone - 1.
    /// </summary>
    private int ScreenOpenedOnZone { get; set; }

    private int KeyNeededToOpen { get; set; }

    private int FriendsLeft { get; set; }


    public bool isPayUnlock;

    PriceTierManager.PriceTier gateOpenPrice;

    private void Start()
    {
        UIEventListener.Get(buttonOk).onClick += ClosePopup;
        UIEventListener.Get(closeButtonTransform.gameObject).onClick += ClosePopup;
        UIEventListener.Get(inviteMoreFriendsButton).onClick += InviteFriendsUnlock;
        UIEventListener.Get(payToUnlockButton).onClick += PayUnlock;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Paired with the removal in OnDisable, so the handler runs only while the popup is
        // enabled and is not added twice on reopen.
        FacebookManager.OnInvitedFriendsChanged += UpdateInviteText;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        FacebookManager.OnInvitedFriendsChanged -= UpdateInviteText;
    }

    public override void UpdateUI()
    {

    }

    private void CloseWithOpenGateEvent()
    {
        // Zone 1 maps to controller 0. isPayUnlock is set on both the paid route and the friends
        // route.
        SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ZoneControllers[ScreenOpenedOnZone - 1].OpenGate();
        isPayUnlock = true;
    }

    private void ClosePopup(GameObject obj)
    {
        // Closes only when this popup is the current screen, so a click while another screen is on
        // top does nothing.
        if (UIManager.Instance.CurrentScreen.ID == UIScreens.UnlockAreaPopup)
        {
            CloseAndNoOpenPreWind(true);
        }
    }

    private void PayUnlock(GameObject obj)
    {
        List<GUILevelEntryNew> nodesInZone = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ZoneControllers[ScreenOpenedOnZone - 1].ZoneEntries;
        int stars = SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars(nodesInZone[nodesInZone.Count - 1].LevelNumber);
        // Paying works only once the zone's last node has stars. With zero stars the click does
        // nothing.
        if (stars != 0)
        {
            // A temporary ShopItem under the shop manager carries the gate price so that TryBuy
            // can charge it. The object is destroyed whether or not the purchase succeeds.
            GameObject priceTierObject = new GameObject("UnlockGateShopItem");
            ShopItem tempItem = priceTierObject.AddComponent<ShopItem>();
            priceTierObject.transform.parent = SingletonMonoBehaviour<ShopManager>.Instance.transform;
            tempItem.UpdatePriceTier(gateOpenPrice);
            if (tempItem.TryBuy())
            {
                GameObject.Destroy(priceTierObject);
                CloseAndNoOpenPreWind(true);
                CloseWithOpenGateEvent();
            }
            else
            {
                GameObject.Destroy(priceTierObject);
                return;
            }
        }
    }


    private void InviteFriendsUnlock(GameObject obj)
    {

        List<GUILevelEntryNew> nodesInZone = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ZoneControllers[ScreenOpenedOnZone - 1].ZoneEntries;
        int stars = SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars(nodesInZone[nodesInZone.Count - 1].LevelNumber);
        // The gate opens only when the last node has stars and no friends are left to invite.
        // Otherwise the click leads to inviting or logging in.
        if (stars != 0 && FriendsLeft == 0)
        {
            CloseAndNoOpenPreWind(true);
            CloseWithOpenGateEvent();
        }
        else
        {
            // When logged in but without a current user, the click does nothing.
            if (FacebookManager.IsLoggedIn && FacebookUser.CurrentUser != null)
            {
                UIManager.Get(UIScreens.FriendPopupUI).Open(false);
            }
            else if (!FacebookManager.IsLoggedIn)
            {
                FacebookManager.Login(false);
            }
        }
    }

    private void UpdateInviteText()
    {
        var invitedFriendsForZone = FacebookManager.InvitedFriends.FindAll(t => t.zoneUnlockGateID == ScreenOpenedOnZone);
        if (invitedFriendsForZone != null && invitedFriendsForZone.Count > 0)
        {
            // Friends left is the target minus this zone's recorded invites, never below 0. With a
            // target of 3, one invite leaves 2 and four invites leave 0.
            FriendsLeft = invitedFriendsForZone.Count >= friendsToInviteCount
                ? 0
                : Mathf.Clamp(friendsToInviteCount - invitedFriendsForZone.Count, 0, friendsToInviteCount);
        }
        else
        {
            FriendsLeft = friendsToInviteCount;
        }

        // While friends are left, their count replaces %tag_target% in the invite text. At 0 the
        // can-open text is shown.
        friendsText.text = FriendsLeft > 0
            ? LocalisationManager.Instance.GetTextByKey(FRIENDS_UNLOCK_TEXT)
                .Replace("%tag_target%", FriendsLeft.ToString())
            : LocalisationManager.Instance.GetTextByKey(CAN_OPEN_TEXT);
    }

    private void ShowRoot(bool ready, bool notReady)
    {
        readyRoot.gameObject.SetActive(ready);
        notReadyRoot.gameObject.SetActive(notReady);
    }

    public void SetUnclockConfig(int currentZone, int neededKeys, NodeTypes nodeType, PriceTierManager.PriceTier price)
    {
        ScreenOpenedOnZone = currentZone;

        // Loads the zone's area texture from Resources under UGUI/Sprite/Area/. Zone 2 uses the
        // second entry of areaSpriteNames.
        iconToPreload.texture = Resources.Load<Texture2D>(string.Format("{0}{1}", "UGUI/Sprite/Area/", areaSpriteNames[currentZone - 1]));

        // The key is the prefix plus the number, so zone 3 reads gui.unlockzone.zone3.
        var zone = LocalisationManager.Instance.GetTextByKey(UNLOCK_ZONE + currentZone);
        titleText.text = LocalisationManager.Instance.GetTextByKey(UNLOCK_TITLE) + " " + zone;

        List<GUILevelEntryNew> nodesInZone = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ZoneControllers[currentZone - 1].ZoneEntries;
        int stars = SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars(nodesInZone[nodesInZone.Count - 1].LevelNumber);

        // With stars on the last node, the ready layout and the close button are shown. Otherwise
        // the not-ready layout is shown and the close button is hidden.
        if (stars != 0)
        {
            ShowRoot(true, false);
            closeButtonTransform.gameObject.SetActive(true);
        }
        else
        {
            ShowRoot(false, true);
            closeButtonTransform.gameObject.SetActive(false);
        }

        UpdateInviteText();

        var nodeCount = SingletonMonoBehaviour<Profile>.Instance.MapData.TotalNodeStarsCount;

        KeyNeededToOpen = neededKeys;
        gateOpenPrice = price;
        unlockForGems.text = price.CurrencyAmoount.ToString();
        // icon.name is set to the sprite name and then used as the lookup key for the currency
        // sprite.
        icon.name = price.Currency == InGameCurrencyType.Gems ? GEMS_ICON : COINS_ICON;
        icon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, icon.name);
        // Shows collected node stars over needed keys in two grey tones, for example 22 / 30.
        keyCount.text = "<color=\"#666666FF\">" + nodeCount + "</color>" +
                        "<color=\"#BBBBBBFF\"> / " + neededKeys + "</color>";


        var keyMassage = LocalisationManager.Instance.GetTextByKey(KEYS_MESSAGE);

        // Keys still missing, clamped to 0..neededKeys. With 30 needed, 22 collected gives 8 and
        // 35 collected gives 0.
        var keyToComplete = Mathf.Clamp(neededKeys - nodeCount, 0, neededKeys);

        string resultMessage;

        // Without stars on the last node, the hint asks for the mission in blue. Otherwise it asks
        // in grey for the missing keys.
        if (SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars(nodesInZone[nodesInZone.Count - 1].LevelNumber) == 0)
        {
            resultMessage = "<color=\"#0EB0EAFF\">" + LocalisationManager.Instance.GetTextByKey(MISSION_MESSAGE) + "</color>";
        }
        else
        {
            var resultGateToComlpleteMessage = keyMassage.Replace("%tag_key%", keyToComplete.ToString());
            resultMessage = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(COLLECT_MESSAGE) + resultGateToComlpleteMessage + "</color>";
        }

        // Both variants end with the unlock sentence, with the zone name in place of %tag_target%.
        resultMessage += "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(UNLOCK_MESSAGE).Replace("%tag_target%", zone) + "</color>";

        hintText.text = resultMessage;

        keySprite.name = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.KeyControl.ZoneStarSpriteName;
    }
}
