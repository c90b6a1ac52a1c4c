/*
 * Lists the friends whose MaxNode equals a given node in a scrolling popup titled with that node
 * number. Entries are instantiated from ItemObj under content and numbered from 1 in list order.
 * The OK button destroys the entries, resets the scroll height and closes the popup without
 * reopening the previous window.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class NeighboursPopup : BaseUI
{
    public RectTransform ScrollTransform;
    public GameObject ItemObj, OKButton;
    public Transform content;

    public Text Title;

    public List<GameObject> items = new List<GameObject>();

    private LeaderboardType leaderboardType;

    public void IniteNeighPopup(int _Node)
    {
        UIEventListener.Get(OKButton).onClick = OkClosePopup;
        List<User> toShows = new List<User>();
        List<User> userToShow = GetUsersToShow(leaderboardType);
        for (int i = 0, imax = userToShow.Count; i < imax; i++)
        {
            if (userToShow[i].MaxNode == _Node)
            {
                toShows.Add(userToShow[i]);
            }
        }

        for (int i = 0; i < toShows.Count; i++)
        {
            FriendItem f = GetFriendItem();
            f.IniteFriendItem((i + 1) + string.Empty, toShows[i], false);
            items.Add(f.gameObject);
        }

        // Height grows by 100 for each entry beyond the first, so 4 entries add 300. Scrolling is
        // enabled only above 5 entries.
        ScrollTransform.sizeDelta = new Vector2(ScrollTransform.sizeDelta.x, ScrollTransform.sizeDelta.y + (toShows.Count - 1) * 100);
        ScrollTransform.GetComponent<ScrollRect>().enabled = toShows.Count > 5;

        Title.text = LocalisationManager.Instance.GetTextByKey("gui.navigationbar.title.levelnumber") + _Node;
    }

    public void CloseNeighPopup()
    {
        for (int i = 0; i < items.Count; i++)
        {
            Destroy(items[i]);
        }
        // 110 is the height that IniteNeighPopup grows from on the next open.
        ScrollTransform.sizeDelta = new Vector2(ScrollTransform.sizeDelta.x, 110);
    }

    void OkClosePopup(GameObject obj)
    {
        CloseNeighPopup();
        CloseAndNoOpenPreWind();
    }

    /// <summary>
    /// Only FriendList maps to a list; any other type gives null.
    /// </summary>
    protected virtual List<User> GetUsersToShow(LeaderboardType targetLeaderboardType)
    {
        List<User> users = null;
        switch (targetLeaderboardType)
        {
            case LeaderboardType.FriendList:
                users = LeaderboardManager.Instance.FriendsScores;
                break;
        }

        return users;
    }

    public FriendItem GetFriendItem()
    {
        FriendItem f = Instantiate(ItemObj).GetComponent<FriendItem>();
        f.transform.SetParent(content);
        // Resets local z to 0 and scale to one after reparenting, keeping the item flat in the
        // list.
        f.transform.localPosition = new Vector3(f.transform.localPosition.x, f.transform.localPosition.y, 0f);
        f.transform.localScale = Vector3.one;
        f.HideFacebookLogin();
        return f;
    }

    void Update()
    {

    }

    public override void UpdateUI()
    {

    }
}
