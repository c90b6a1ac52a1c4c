/*
 * Builds a list of PlayerInfo entries and shows it in a recycled scrolling list whose rows are 100
 * units tall. FriendDataTotal fills the list from login state, leaderboard friends, invitable
 * Facebook friends or new and recommended friends, and stores the player's own row in StartIndex.
 * GetStartIndex turns that into the first row to show, LoadItem places ItemNum pooled items from
 * there, and Update moves the top item to the bottom or the bottom item to the top as the content
 * crosses a row boundary, rebinding it to the new row. indexFb is 1 when a login entry heads the
 * list and shifts shown rank numbers so that entry is not counted. Login and friend-data events
 * rerun the whole sequence through IniteStartView.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine.UI;
using System;

public class ListScrollView : MonoBehaviour
{

	public GameObject ItemObj;
	private RectTransform transView;
	/// <summary>
	/// Keeps its previous value (11 at first) unless FriendDataTotal finds a row whose user is the
	/// player.
	/// </summary>
	private int StartIndex = 11;
	/// <summary>
	/// Number of pooled row objects; they are instantiated on the first LoadItem and reused
	/// afterwards.
	/// </summary>
	private int ItemNum = 10;
	/// <summary>
	/// Pooled rows kept in screen order, so index 0 is the topmost item.
	/// </summary>
	private List<FriendItem> SubItem = new List<FriendItem> ();

	public List<PlayerInfo> PlayerInfoList = new List<PlayerInfo> ();


	private Vector3 FirstPosView;

	public ScrollRect scroll;
	public GameObject loginTop;

	public float FirstPos;
	/// <summary>
	/// Row index of PlayerInfoList bound to the topmost pooled item; Update compares the content's
	/// y against multiples of 100 of it.
	/// </summary>
	int indextest;
	RectTransform[] SubRecTrans;
	private LeaderboardType leaderboardType;

	private void Awake()
	{
		transView = this.GetComponent<RectTransform> ();
		FirstPosView = transView.localPosition;
		FriendDataTotal ();
		// The content is shifted up 100 per skipped row so the start row sits at the top, and
		// sized to 100 per entry: with 30 entries and StartIndex 11, GetStartIndex gives 8, an
		// offset of 800 and a height of 3000.
		transView.localPosition = FirstPosView + new Vector3(0,100 * GetStartIndex(StartIndex),0) ; 
		transView.sizeDelta = new Vector2 (transView.sizeDelta.x, PlayerInfoList.Count * 100);
		LoadItem();
		// Set after LoadItem so scrolling begins from the same first row LoadItem used.
		indextest = GetStartIndex(StartIndex);
	}

	/// <summary>
	/// Same steps as Awake; LoadItem now reuses the existing pooled items because SubItem is
	/// already filled.
	/// </summary>
	public void IniteStartView()
	{
		FriendDataTotal ();
		transView.localPosition = FirstPosView + new Vector3(0,100 * GetStartIndex(StartIndex),0) ; 
		transView.sizeDelta = new Vector2 (transView.sizeDelta.x, PlayerInfoList.Count * 100);
		LoadItem();
		indextest = GetStartIndex(StartIndex);
	}

	/// <summary>
	/// 1 while the list starts with the login entry, 0 otherwise; set by FriendDataTotal.
	/// </summary>
	int indexFb = 1;
	void Update()
	{
		// Runs every frame and overrides the loginTop state set in FriendDataTotal: shown only
		// when a login entry exists and the content is scrolled more than 10 units.
		if(transView.localPosition.y > 10 && indexFb == 1)
		{
			loginTop.SetActive(true);
		}else{
			loginTop.SetActive(false);
		}
		// Scrolling down: once y passes the bottom of row indextest+1 the top item moves below the
		// last one. Example: indextest 8 and y above 900 moves the item and makes indextest 9. It
		// stops at Count-7.
		if (transView.localPosition.y > (indextest+1) * 100  && indextest < PlayerInfoList.Count - 7 && SubItem.Count > 0) 
		{
			FriendItem first = SubItem[0];
			FriendItem end = SubItem[SubItem.Count-1];
			first.GetComponent<RectTransform>().localPosition = end.GetComponent<RectTransform>().localPosition + new Vector3(0,-100,0);
			SubItem.RemoveAt(0);
			SubItem.Add(first);
			indextest ++;
			// At the last step the items with i above SubItem.Count-4 (with ten items, i = 7, 8
			// and 9) are hidden, since no rows remain for them.
			if(indextest == PlayerInfoList.Count - 7)
			{
				for(int i = 0;i<SubItem.Count;i++)
				{
					if(i > SubItem.Count - 4)
						SubItem[i].gameObject.SetActive(false);
				}
			}

			// The moved item becomes row indextest+9, the tenth pooled slot, only while that index
			// is still below Count.
			if(indextest >0 && indextest < PlayerInfoList.Count - 9)
			{
				first.gameObject.SetActive(true);
				// Rank label is row index plus 1 minus indexFb: with a login entry at row 0, row
				// 12 shows "12"; without one it shows "13".
				first.SetFriendItem((indextest + 9 + (1 - indexFb)).ToString() + string.Empty,PlayerInfoList[indextest +  9]);
			}
		}

		// Scrolling up: when y drops below indextest*100 the bottom item moves above the top one
		// and is bound to the new indextest.
		if (transView.localPosition.y < indextest * 100  && indextest > 0  && SubItem.Count > 0) 
		{
			FriendItem first = SubItem[0];
			FriendItem end = SubItem[SubItem.Count-1];
			SubItem.RemoveAt(SubItem.Count-1);
			SubItem.Insert(0,end);
			end.GetComponent<RectTransform>().localPosition = first.GetComponent<RectTransform>().localPosition + new Vector3(0,100,0);
			indextest --;
			if(indextest >=0  && indextest < PlayerInfoList.Count)
			{
				end.gameObject.SetActive(true);
				end.SetFriendItem((indextest + (1 - indexFb)).ToString() + string.Empty,PlayerInfoList[indextest]);
			}
				
		}
	}

	/// <summary>
	/// Places ItemNum items at x 303 and y -40 - 100 per row, binds each to its entry, and rebuilds
	/// SubItem in that order. Reusing SubItem[i] assumes it already holds ItemNum items.
	/// </summary>
	public void LoadItem()
	{
		SubRecTrans = new RectTransform[ItemNum];
		for (int i = 0; i < ItemNum; i++) {
			GameObject item = null;
			if(SubItem.Count > 0)
			{
				item = SubItem[i].gameObject;
			}else{
				item = GameObject.Instantiate(ItemObj);
			}
			
			item.transform.parent = this.transform;
			item.transform.localScale = new Vector3 (1, 1, 1);
			RectTransform trans = item.GetComponent<RectTransform>();
			// Three placements: with more than three entries after StartIndex, rows start at
			// GetStartIndex; otherwise a list longer than ItemNum is scrolled to its end and shows
			// rows Count-ItemNum onward; a short list starts at row 0.
			if(PlayerInfoList.Count - StartIndex > 3)
			{
				trans.localPosition = new Vector3(303,-40 + -100 * (GetStartIndex(StartIndex) + i),0) ; 
			}else{
				if(PlayerInfoList.Count - ItemNum > 0)
				{
					transView.localPosition = FirstPosView + new Vector3(0,100 * (PlayerInfoList.Count - ItemNum),0);
					trans.localPosition = new Vector3(303,-40 + -100 * (PlayerInfoList.Count - ItemNum + i),0) ; 
				}else{
					trans.localPosition = new Vector3(303,-40 + -100 * (i),0) ; 
				}
			}

			FriendItem friendIetm = item.GetComponent<FriendItem>();
			// Slots past the list end are hidden but still bound to an existing entry: with 6
			// entries, start 0 and i 7, index is |6-7| = 1, capped at Count-1.
			if(GetStartIndex(StartIndex) + i >= PlayerInfoList.Count)
			{
				if(GetStartIndex(StartIndex) + i >= 0)
				{
					int index = Mathf.Abs(PlayerInfoList.Count - (GetStartIndex(StartIndex) + i));
					index = Mathf.Min(index,PlayerInfoList.Count - 1);
					if(index <0)
					{
						index = 0;
					}
					friendIetm.gameObject.SetActive(false);
					friendIetm.SetFriendItem((GetStartIndex(StartIndex) + i + (1 - indexFb)).ToString()  + string.Empty,PlayerInfoList[index]);
				}
				
			}else
			{
				if(GetStartIndex(StartIndex) + i >= 0)
				{
					friendIetm.gameObject.SetActive(true);
					friendIetm.SetFriendItem((GetStartIndex(StartIndex) + i + (1 - indexFb)).ToString()  + string.Empty,PlayerInfoList[GetStartIndex(StartIndex) + i]);
				}

			}
			SubRecTrans[i] = trans;
		}
		// SubItem is refilled in slot order so index 0 is the top row that Update recycles first.
		SubItem.Clear ();
		for (int i = 0; i < SubRecTrans.Length; i++) {
			SubItem.Add(SubRecTrans[i].GetComponent<FriendItem>());
		}
	}

	/// <summary>
	/// First visible entry: 0 when _start is below 5, end-aligned (Count - ItemNum, floored at 0)
	/// when _start is within 3 of the end or past it, and otherwise 3 rows above _start so the player's row is
	/// not at the very top.
	/// </summary>
	public int GetStartIndex(int _start)
	{
		// Example: 30 entries and _start 11 give 8; 12 entries and _start 10 give 12-10 = 2;
		// _start 3 gives 0.
		int index = 0;
		if (_start < 5) 
		{
			index = 0;
		}else if(PlayerInfoList.Count - _start <= 3) 
		{
			index = PlayerInfoList.Count - ItemNum;
			if(index <= 0)
			{
				index = 0;
			}
		}else{
			index =  _start - 3;
		}
		return index;
	}

	//数据集合总和.
	public void FriendDataTotal()
	{
		// The list is rebuilt from scratch each time, so all entries come from current login and
		// friend data.
		PlayerInfoList.Clear ();

		// When GameVersionController returns true, the WeChat login state decides whether a login
		// entry is added, and loginTop is shown in both cases.
		if(LLParseManagerOURS.Instance.GameVersionController())
		{
			if(!WeChatManager.IsLoginWeChat)
			{
				indexFb = 1;
				PlayerInfo info  = new PlayerInfo();
				info.currentType = PlayerTpye.FBLogin;
				AddFriend(info);
				loginTop.gameObject.SetActive(true);
			}else
			{
				indexFb = 0;
				loginTop.gameObject.SetActive(true);
			}
		}else if(!FB.IsLoggedIn)
		{
			indexFb = 1;
			PlayerInfo info  = new PlayerInfo();
			info.currentType = PlayerTpye.FBLogin;
			loginTop.gameObject.SetActive(true);
			AddFriend(info);
		}else
		{
			indexFb = 0;
			loginTop.gameObject.SetActive(false);
		}

		// With Facebook logged in, leaderboard users whose UserType is not the default are added,
		// then invitable Facebook friends; this list is not sorted, and StartIndex becomes the
		// last row holding the player.
		if (FB.IsLoggedIn) 
		{

			for (int k = 0; k < GetUsersToShow (leaderboardType).Count; k++) 
			{
				User user = GetUsersToShow (leaderboardType) [k];
				if (user.UserType != default(UserType)) 
				{
					PlayerInfo info  = new PlayerInfo();
					info.PlayerUser = user;
					info.currentType = PlayerTpye.RankFriend;
					AddFriend(info);
				}
			}

			foreach (FacebookUser user in FacebookManager.InvitableFriends) 
			{
				PlayerInfo info  = new PlayerInfo();
				info.FBUser = user;
				info.currentType = PlayerTpye.InivteFriend;
				AddFriend(info);
			}
			for (int i = 0,l = PlayerInfoList.Count; i < l; i++)
			{
				if (PlayerInfoList[i].currentType == PlayerTpye.RankFriend)
				{
					User user = PlayerInfoList[i].PlayerUser;
					if (user.UserType == UserType.Player)
					{
						StartIndex = i;
						Debug.LogError("StartIndex"+StartIndex);
					}
					
				}
			}
		}else
		{
			for (int k = 0; k < GetUsersToShow (leaderboardType).Count; k++) 
			{
				User user = GetUsersToShow (leaderboardType) [k];
				// Only when WeChat is logged in are default-type users skipped; otherwise every
				// leaderboard user is added.
				if(WeChatManager.IsLoginWeChat)
				{
					if (user.UserType != default(UserType)) 
					{
						PlayerInfo info  = new PlayerInfo();
						info.PlayerUser = user;
						info.currentType = PlayerTpye.RankFriend;
						AddFriend(info);
					}
				}else
				{
					PlayerInfo info  = new PlayerInfo();
					info.PlayerUser = user;
					info.currentType = PlayerTpye.RankFriend;
					AddFriend(info);
				}
					
			}

			for (int i = 0,l = NewFriendManager.Instance.NewFriend.Count; i < l;i ++) 
			{
				NewFriendUser user = NewFriendManager.Instance.NewFriend[i];
				PlayerInfo info  = new PlayerInfo();
				info.NewUser = user;
				info.currentType = PlayerTpye.NewFriend;
				AddFriend(info);
			}

			for (int i = 0,l = NewFriendManager.Instance.RecommendFriend.Count; i < l;i ++) 
			{
				// Recommended friends are stored through NewUser, so they are typed NewFriend like
				// new friends, not RecommendFriend.
				NewFriendUser user = NewFriendManager.Instance.RecommendFriend[i];
				PlayerInfo info  = new PlayerInfo();
				info.NewUser = user;
				info.currentType = PlayerTpye.NewFriend;
				AddFriend(info);
			}

			// Sorting happens before the player's row is searched, so StartIndex points into the
			// sorted order.
			PlayerInfoList.Sort (SortBydata);
			for (int i = 0,l = PlayerInfoList.Count; i < l; i++)
			{
				if (PlayerInfoList[i].currentType == PlayerTpye.RankFriend)
				{
					User user = PlayerInfoList[i].PlayerUser;
					if (user.UserType == UserType.Player)
					{
						StartIndex = i;
					}
					
				}
			}
		}

	}

	/// <summary>
	/// Skips any entry whose PlayerName equals one already in the list; entries with no user all
	/// share the empty name, so only the first of them is kept.
	/// </summary>
	private void AddFriend(PlayerInfo info)
	{
		for (int i=0, l=PlayerInfoList.Count; i<l; i++) 
		{
			PlayerInfo pinfo = PlayerInfoList[i];
			if(pinfo.PlayerName == info.PlayerName)
			{
				return;
			}
		}

		PlayerInfoList.Add (info);
	}

	/// <summary>
	/// Login entries sort first, then the rest by score from high to low: scores 500 and 300 return
	/// -1, putting 500 first. List.Sort is not stable, so equal scores may swap.
	/// </summary>
	private int SortBydata(PlayerInfo p1,PlayerInfo p2) 
	{
		if(p1.currentType == PlayerTpye.FBLogin)
		{
			return p2.currentType == PlayerTpye.FBLogin ? 0 : -1;
		}
		if(p2.currentType == PlayerTpye.FBLogin)
		{
			return 1;
		}
		int first = GetPlayerScore (p1);
		int end = GetPlayerScore (p2);

		if (first > end) 
		{
			return -1;
		}
		if(first == end)
		{
			return 0;
		}

		return 1;
	}

	/// <summary>
	/// Takes the larger of the leaderboard and new-friend top scores; entries with neither, such as
	/// invites or the login entry, score 0.
	/// </summary>
	private int GetPlayerScore(PlayerInfo p)
	{
		int topscore = (p.PlayerUser == null) ? 0 : p.PlayerUser.TopScore;
		int topnewscore =  (p.NewUser == null) ? 0 : p.NewUser.TopScore;
		return Mathf.Max (topscore, topnewscore);
	}
	/// <summary>
	/// Only Friends maps to a list; any other value returns null.
	/// </summary>
	protected virtual List<User> GetUsersToShow (LeaderboardType targetLeaderboardType) 
	{
		List<User> users = null;
		
		switch (targetLeaderboardType) 
		{
		case LeaderboardType.Friends:
			users = SingletonMonoBehaviour<LeaderboardManager>.Instance.FriendsScores;
			break;
		}
		
		return users;
	}

	private void OnEnable()
	{
		// Every handler added here is removed in OnDisable, so a disabled view is not rebuilt;
		// success, failure, friend data and recommendation events all lead to IniteStartView.
		FacebookLoading.FBLoginSuccess += FacebookSuccessLogin;
		FacebookLoading.FBLoginFail += FacebookFailLogin;
		LLParseManagerOURS.LoginCallBack += FacebookSuccessLogin;
		LLParseManagerOURS.GetFriendData += RefreshFriendData;
		WeChatManager.WeChatLoginSuccess += FacebookSuccessLogin;
		NewFriendManager.GetRecommendEvend +=FacebookSuccessLogin;
		WeChatManager.WeChatLoginFail += FacebookFailLogin;
	}
	
	private void OnDisable()
	{
		FacebookLoading.FBLoginSuccess -= FacebookSuccessLogin;
		FacebookLoading.FBLoginFail -= FacebookFailLogin;
		LLParseManagerOURS.LoginCallBack -= FacebookSuccessLogin;
		LLParseManagerOURS.GetFriendData -= RefreshFriendData;
		WeChatManager.WeChatLoginSuccess -= FacebookSuccessLogin;
		NewFriendManager.GetRecommendEvend -=FacebookSuccessLogin;
		WeChatManager.WeChatLoginFail -= FacebookFailLogin;
	}
	
	private void UpdateFacebookLoginButton()
	{
		IniteStartView ();
	}

	private void FacebookFailLogin()
	{
		UpdateFacebookLoginButton ();
	}
	private void RefreshFriendData() 
	{
		Debug.LogError ("UpdateFacebookLoginButton");
		UpdateFacebookLoginButton ();
	}
	
	private void FacebookSuccessLogin() 
	{
		UpdateFacebookLoginButton ();
	}
	
	private void FacebookLoginNetwork() 
	{
		UpdateFacebookLoginButton();
	}
	
	private void FacebookLogout()
	{
		UpdateFacebookLoginButton();
	}

}


/// <summary>
/// Entry for one list row. Each user setter also sets currentType, so the last user property
/// assigned decides the type.
/// </summary>
public class PlayerInfo
{
	public PlayerTpye currentType;

	User playerUser;
	FacebookUser fbUser;
	NewFriendUser newUser;
	NewFriendUser recommendUser;
	public User PlayerUser
	{
		get
		{
			return playerUser ;
		}
		set
		{
			playerUser = value;
			currentType = PlayerTpye.RankFriend;
		}
	}

	public FacebookUser FBUser
	{
		get
		{
			return fbUser ;
		}
		set
		{
			fbUser = value;
			currentType = PlayerTpye.InivteFriend;
		}
	}

	public NewFriendUser NewUser
	{
		get
		{
			return newUser ;
		}
		set
		{
			newUser = value;
			currentType = PlayerTpye.NewFriend;
		}
	}

	public NewFriendUser RecommendUser
	{
		get
		{
			return recommendUser ;
		}
		set
		{
			recommendUser = value;
			currentType = PlayerTpye.RecommendFriend;
		}
	}

	/// <summary>
	/// Looks in order at NewUser, PlayerUser and FBUser and returns the first name found;
	/// RecommendUser is not consulted, and an entry with none returns an empty string.
	/// </summary>
	public string PlayerName
	{
		get
		{
			if(NewUser != null)
			{
				return NewUser.FriendName;
				
			}else if(PlayerUser != null)
			{
				return PlayerUser.Name;
			}else if(FBUser != null)
			{
				return FBUser.userName;
			}

			return string.Empty;
		}

	}

}
