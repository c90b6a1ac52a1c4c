/*
 * Message list popup that rebuilds its scroll content from LLparseMessageManager's reward items. A
 * dirty flag, set at first and whenever RewardDatachange fires, lets Open skip the rebuild when
 * nothing changed. SetItem destroys the old rows and creates a reward row or a friend row per item
 * from the templates in messageListObject. It then sizes the content to the row count. The batch
 * button drives each row's OnItemEvent until messageListData is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MessagePopup : BaseUI
{
    public enum ItemType
    {
        Friends=0,
        
    }

    [SerializeField]
    private Button processButton;
    [SerializeField]
    private Button closeButton;

    [SerializeField]
    private Text noMessageText;

    public RectTransform content;

    private static Dictionary<string, int> xp;

    /// <summary>
    /// Starts true so the first Open builds the list.
    /// </summary>
    private bool isChange = true;

    /// <summary>
    /// Row templates: index 0 (ItemType.Friends) serves type "1" reward rows and index 1 serves
    /// type "2" friend rows.
    /// </summary>
    public List<MessageItemBase> messageListObject = new List<MessageItemBase>();

    public List<MessageItemBase> messageListData = new List<MessageItemBase>();

    public List<Friends> friendsData = new List<Friends>();

    public class Friends
    {
        public string name;
        public string message;
        public Texture2D ico; 
        
    }

	// Use this for initialization
    void Start()
    {
        processButton.onClick.AddListener(OnBatchProcess);
        closeButton.onClick.AddListener(OnCloseWind);
        // Only marks the list dirty; the rebuild waits until the next Open.
        LLparseMessageManager.Instance.RewardDatachange +=OnChange;
    }

    void OnChange()
    {
        isChange= true; 
    }
    void OnCloseWind()
    {
        CloseAndNoOpenPreWind();
    }

    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);
        SetItem();
    }

    public void SetItem()
    {
        if (!isChange)
        {
            return;     
        }
        isChange = false;
        noMessageText.gameObject.SetActive(LLparseMessageManager.Instance.rewardItemData.Count==0);
        messageListData.Clear();
        foreach (Transform child in content)   
        {
            // Destroy takes effect at the end of the frame, so until then the old rows stay in
            // content alongside the new ones.
            Destroy(child.gameObject);
        }
        foreach (LLparseMessageManager.RewardItem itemData in LLparseMessageManager.Instance.rewardItemData)
        {
            // Types other than "1" and "2" produce no row.
            switch (itemData.type)
            {
                case "1":
                    MessageRewardItem msg = Instantiate(messageListObject[(int)ItemType.Friends].
                        gameObject).GetComponent<MessageRewardItem>();
                    msg.transform.parent = content;
                    msg.transform.localScale = Vector3.one;
                    msg.gameObject.SetActive(true);
                    msg.nameString = itemData.content.nick;
                    msg.id = itemData.id;
                    // Both branches use the default avatar, so the head field does not change the
                    // icon.
                    if (!string.IsNullOrEmpty(itemData.content.head))
                    {
                            msg.icoTexture2D = NewFriendManager.Instance.GetDefaultAvatar() as Texture2D;
                    }
                    else
                    {
                            msg.icoTexture2D = NewFriendManager.Instance.GetDefaultAvatar() as Texture2D;
                    }

                    msg.message = LocalisationManager.Instance.GetTextByKey("gui.messagepopup.RewardTitle").Replace(
                            "%tag_target%", itemData.content.nick);

                    // With award key "2001" and the Rambo gun unbought, the get button and the
                    // Rambo marker are shown. Otherwise the get button shows unless award is "0",
                    // in which case the already-claimed button shows.
                    if (itemData.awardContent.ContainsKey("2001"))
                    {
                        if (!SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(GunID.Rambo).IsBought)
                        {
                            msg.getButton.gameObject.SetActive(true);
                            msg.haveGetButton.gameObject.SetActive(false);
                            msg.ranboGameObject.SetActive(true);
                        }
                        else
                        {
                            msg.ranboGameObject.SetActive(false);
                            msg.getButton.gameObject.SetActive(itemData.award != "0");
                            msg.haveGetButton.gameObject.SetActive(itemData.award == "0");
                        }
                    }
                    else
                    {
                        msg.getButton.gameObject.SetActive(itemData.award != "0");
                        msg.haveGetButton.gameObject.SetActive(itemData.award == "0");
                        msg.ranboGameObject.SetActive(false);
                    }
                   
                    // Every type "1" item must carry a "1001" award entry, or this lookup throws.
                    msg.awardContent = itemData.awardContent["1001"].ToString();
                    // The gem object is hidden for every language except Chinese.
                    if (LocalisationManager.Instance.languageType!= LanguageType.Chinese)
                    {
                        msg.gemGameObject.SetActive(false);
                    }

                    msg.UpdateData();
                    messageListData.Add(msg);
                    break;
                case "2":
                    MessageFriendsItem msg2 = Instantiate(messageListObject[1].
                        gameObject).GetComponent<MessageFriendsItem>();
                    msg2.transform.parent = content;
                    msg2.transform.localScale = Vector3.one;
                    msg2.gameObject.SetActive(true);
                    msg2.nameString = itemData.content.nick;
                    if (!string.IsNullOrEmpty(itemData.content.head))
                    {
                        msg2.icoTexture2D = NewFriendManager.Instance.GetDefaultAvatar() as Texture2D;
                    }
                    else
                    {
                       msg2.icoTexture2D = NewFriendManager.Instance.GetDefaultAvatar() as Texture2D;
                    }

                    msg2.message = LocalisationManager.Instance.GetTextByKey("gui.messagepopup.FriendsTitle").Replace(
                            "%tag_target%", itemData.content.nick);

                    msg2.UpdateData();
                    messageListData.Add(msg2);
                    break;
            }
        }
        // Each row is 125 units tall; for example, 4 rows make the content 500 high.
        content.sizeDelta = new Vector2(0,messageListData.Count*125);
    }

    public override void UpdateUI()
    {

    }

    private void OnBatchProcess()
    {
        // Calls the last row until the list is empty, so each OnItemEvent must remove its row from
        // messageListData or the loop never ends.
        while (messageListData.Count > 0)
        {
            messageListData[messageListData.Count - 1].OnItemEvent();
        }
    }
}
