/*
 * Wraps the Facebook Unity SDK in static state and methods for initialization, login and logout,
 * Graph requests for the user and friend lists, sharing, app requests, and locally stored invite
 * records. SDK calls take callbacks, and their outcomes reach other code through static events
 * such as login success, login failure and current user loaded. After a successful login,
 * LoadUserData sends one batched Graph request, fills the static friend lists, drops friends from
 * the stored invited list, and rebuilds the per-name invite states. Invited friends and invite
 * states are stored as JSON strings in CustomPlayerPrefs, so they persist between sessions. Many
 * public entry points return early when openFacebook is false.
 */
using UnityEngine;
using System;
using Facebook.Unity;
using System.Collections.Generic;
using MiniJSON;
using Newtonsoft.Json;

public class FacebookManager : MonoBehaviour
{
	/// <summary>
	/// Set to true in OnLoginSuccess; nothing in this class sets it back to false.
	/// </summary>
	public static bool FacebookRealLoginSuccess = false;
	/// <summary>
	/// Master switch. When false, IsLoggedIn reports false and many methods return before touching
	/// the SDK.
	/// </summary>
	public static bool openFacebook = true;

	public static event Facebook.FacebookActionDelegate OnInitCompleteEvent;
	public static event Facebook.FacebookOnCompleteDelegate OnHideUnityEvent;
	public static event Facebook.FacebookActionDelegate OnLoginSuccessEvent;
	public static event Facebook.FacebookActionDelegate OnLoginFailedEvent;
	public static event Facebook.FacebookActionDelegate OnLogoutEvent;
	public static event Facebook.FacebookActionDelegate OnCurrentUserLoadedEvent;
	public static event Facebook.FacebookActionDelegate OnLoginNetWork;
	public static event Action OnGameCenterUserLoadedEvent;
	public static event Action OnInvitedFriendsChanged;

	/// <summary>
	/// Templates for ProfilePhotoURLForUser, where {0} is replaced by the user id; this one asks
	/// for a 64×64 picture and the next asks for 128×128.
	/// </summary>
	static readonly string graphUrl = "https://graph.facebook.com/{0}/picture?width=64&height=64";
	static readonly string grapUrlHighRes = "https://graph.facebook.com/{0}/picture?width=128&height=128";

	/// <summary>
	/// Set by OnInitComplete. Logout and LoginForCurrentUserSession check this flag, not
	/// FB.IsInitialized.
	/// </summary>
	static bool initialized = false;

	static string currentUserId = null;

	/// <summary>
	/// The friends list is refilled from "me/friends" results, invitableFriends from
	/// "me/invitable_friends", and invitedFriends mirrors the JSON stored under INVITED_FRIENDS.
	/// </summary>
	static List<FacebookUser> friends = new List<FacebookUser>();
	static List<FacebookUser> invitableFriends = new List<FacebookUser>();
	static List<FacebookUser> invitedFriends = new List<FacebookUser>();

	public static List<FacebookUser> Friends
	{
		get { return friends; }
	}

	public static List<FacebookUser> InvitedFriends
	{
		// Each read re-parses the stored JSON and rebuilds the list from scratch, replacing what
		// was in memory. When the stored string is empty, the in-memory list is returned
		// unchanged.
		get
		{
			string invitedFriendsJson = CustomPlayerPrefs.GetString(INVITED_FRIENDS);
			if (!invitedFriendsJson.Equals (string.Empty)) {
				invitedFriends.Clear ();

				List<Dictionary<string, object>> dicList = JsonConvert.DeserializeObject<List<Dictionary<string, object>>> (invitedFriendsJson);

				foreach (Dictionary<string, object> dic in dicList) {
					invitedFriends.Add (new FacebookUser (dic, true));
				}
			}

			return invitedFriends;
		}

		set
		{
			// List.Equals compares references, so any other list instance replaces the field. The
			// setter does not write to storage.
			if (!invitedFriends.Equals(value))
			{
				invitedFriends = value;
			}
		}
	}

	public static List<FacebookUser> InvitableFriends
	{
		get { return invitableFriends; }
	}

	private const string INVITED_FRIENDS = "InvitedFriends";

	public static bool FacebookInGameOverLogin = false;

	public static bool IsLoggedIn
	{
		get
		{
			if (!openFacebook)
				return false;

			// Needs both an SDK session and a loaded FacebookUser.CurrentUser, so it stays false
			// between the login callback and the moment LoadUserData sets the current user.
			return FB.IsLoggedIn && FacebookUser.CurrentUser != null;
		}
	}

	public static string CurrentUserId
	{
		get
		{
			return currentUserId;
		}

		set
		{
			if (value == null || !value.Equals(currentUserId))
			{
				currentUserId = value;
			}
		}
	}
        
	static string shareLink = "https://developers.facebook.com/";
	static string shareTitle = "Solvilin Run";
	static string shareDescription = "Link Description";
	static string shareImage = "http://i.imgur.com/j4M7vCO.jpg";

	static string feedTo = string.Empty;
	/// <summary>
	/// FeedContentToUser passes feedLink, feedTitle, feedCaption, feedDescription and
	/// feedMediaSource to FB.FeedShare.
	/// </summary>
	static string feedLink = "https://developers.facebook.com/";
	static string feedTitle = "Solvilin Run";
	static string feedCaption = "Test Caption";
	static string feedDescription = "Test Description";
	static string feedImage = "http://i.imgur.com/zkYlB.jpg";
	static string feedMediaSource = string.Empty;
	public static string InivteImageUrl = "http://i.imgur.com/zkYlB.jpg";

	/// <summary>
	/// LoadUserData appends every friend's name here on each load.
	/// </summary>
	public static List<string> testName = new List<string>();

	#region init

	/// <summary>
	/// Does nothing while the device reports no network. It also skips when openFacebook is false
	/// or when LLParseManagerOURS.Instance.GameVersionController() returns true.
	/// </summary>
	public static void facebookInit()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (!openFacebook || LLParseManagerOURS.Instance.GameVersionController())
				return;

			FBInit();
		}
	}

	/// <summary>
	/// Returns at once if the SDK is already initialized, so repeated calls do not run FB.Init
	/// again.
	/// </summary>
	public static void FBInit()
	{
		if (FB.IsInitialized)
		{
			return;
		}

		if (!openFacebook)
			return;

		FB.Init(OnInitComplete, OnHideUnity);
	}

	/// <summary>
	/// Raises OnInitCompleteEvent before syncing CurrentUserId from a restored token, so its
	/// handlers still see the previous id.
	/// </summary>
	static void OnInitComplete()
	{
		initialized = true;

		if (OnInitCompleteEvent != null)
		{
			OnInitCompleteEvent();
		}

		Debug.LogError ("------------FB.IsLoggedIn----OnInitComplete-------------" + FB.IsLoggedIn);

		// For a session the SDK restored, only the user id is adopted here; the friend lists and
		// current user are not loaded.
		if (FB.IsLoggedIn)
		{
			if (!AccessToken.CurrentAccessToken.UserId.Equals(CurrentUserId))
			{
				CurrentUserId = AccessToken.CurrentAccessToken.UserId;
			}
		}
	}

	#endregion

	#region login & logout

	/// <summary>
	/// If the SDK is not ready, this only starts initialization, and OnInitComplete does not
	/// continue into login, so a later call is needed to show the login dialog.
	/// </summary>
	public static void Login(bool loginFromRambo = false)
	{
		if (FB.IsInitialized)
		{
			FBLoginAction();
		}
		else
		{
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				UIManager.Instance.OpenDialog ("gui.DialogPopup.content", "gui.DialogPopup.title", "gui.button.ok", null, DialogMood.Common, DialogType.other);
				return;
			}
			FBInit();
		}
	}

	public static void FBLoginAction()
	{
		// When offline, OnLoginNetWork is raised now, and again by NetWork when the dialog
		// callback runs.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			if(OnLoginNetWork!=null)
				OnLoginNetWork ();
			UIManager.Instance.OpenDialog ("gui.DialogPopup.content", "gui.DialogPopup.title", "gui.button.ok",delegate(bool work) {NetWork(work); } , DialogMood.Common, DialogType.other);
			return;
		}

		// OnLoginSuccess and OnLoginFailed set this back to true.
		DlogManager.dlogPauseInfo = false;

		if (!openFacebook || FB.IsLoggedIn)
		{
			return;
		}

		if (FB.IsInitialized) {

			// An error means failure. Without an error, success still requires FB.IsLoggedIn, so a
			// cancelled dialog also ends in OnLoginFailed.
			FacebookDelegate<ILoginResult> callback = delegate(ILoginResult result) {

				if (result.Error != null) {
					CustomDebug.LogError ("FacebookManager : " + result.Error);
					OnLoginFailed ();
					return;
				}
				if (FB.IsLoggedIn) {
					CurrentUserId = AccessToken.CurrentAccessToken.UserId;
					OnLoginSuccess ();
					Debug.LogError ("-----------OnLoginSuccess-------------");
				} else {
					OnLoginFailed ();
				}
			};

			List<string> permissions = new List<string> ();
			permissions.Add ("public_profile");
			permissions.Add ("email");
			permissions.Add ("user_friends");

			FB.LogInWithReadPermissions(permissions,callback);

		} else {
			// Reached when the SDK is not initialized; listeners get the network event instead of
			// a login attempt.
			if (OnLoginNetWork != null)
				OnLoginNetWork ();
		}

	}

	static void OnHideUnity(bool isGameShown)
	{
		if (OnHideUnityEvent != null)
		{
			OnHideUnityEvent(isGameShown);
		}
	}
        
	static void OnLoginFailed()
	{
		DlogManager.dlogPauseInfo = true;

		if (OnLoginFailedEvent != null)
		{
			OnLoginFailedEvent();
		}
	}

	/// <summary>
	/// Flags are set and the event is logged with today's date in yyyy-MM-dd form. Handlers of
	/// OnLoginSuccessEvent run before LoadUserData fills FacebookUser.CurrentUser and the friend
	/// lists.
	/// </summary>
	public static void OnLoginSuccess()
	{
		DlogManager.dlogPauseInfo = true;

		FacebookRealLoginSuccess = true;

		DlogManager.DlogGameEvent (DlogManager.LOGIN_FACEBOOK + "." + DateTime.Now.ToString ("yyyy-MM-dd"));

		if (OnLoginSuccessEvent != null)
		{
			OnLoginSuccessEvent();
		}

		LoadUserData();
	}

	/// <summary>
	/// Sends three separate Graph requests whose callbacks fill state independently, unlike
	/// LoadUserData's single batch.
	/// </summary>
	static void LoadAllUserData()
	{
		GetCurrentUserData();
		GetFriendData();
		GetInivteFriendData();

	}

	/// <summary>
	/// Parses the raw response into a dictionary and installs it as FacebookUser.CurrentUser; on
	/// error it only logs.
	/// </summary>
	static void GetCurrentUserData()
	{
		FacebookDelegate<IGraphResult> callback = delegate(IGraphResult result) {
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.LogError(result.Error);
			}
			else
			{
				Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;

				FacebookUser.SetCurrentUser(new FacebookUser(dict, false));
			}
		};

		FB.API("me/friends", HttpMethod.GET, callback);
	}

	/// <summary>
	/// On error the previous friends list is kept, because Clear runs only after a successful
	/// parse.
	/// </summary>
	static void GetFriendData()
	{
		FacebookDelegate<IGraphResult> callback = delegate(IGraphResult result) {
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.LogError(result.Error);
			}
			else
			{
				Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;
				List<object> friendsObj = dict["data"] as List<object>;

				friends.Clear();

				foreach (var item in friendsObj)
				{

					Dictionary<string, object> d = (Dictionary<string, object>)item;

					FacebookUser user = new FacebookUser(d, false);
					friends.Add(user);

					//delete invited user which is friend already
					FacebookUser fUser = InvitedFriends.Find(t => t.userName.Equals(user.userName));
					if (fUser != null)
					{
						RemoveInviteFrend(fUser.userName);
					}
				}
			}
		};

		FB.API("me/friends", HttpMethod.GET, callback);
	}

	/// <summary>
	/// Refills invitableFriends from the response's data array; unlike LoadUserData, it does not
	/// sort the list or update invite states.
	/// </summary>
	static void GetInivteFriendData()
	{
		FacebookDelegate<IGraphResult> callback = delegate(IGraphResult result) {
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.LogError(result.Error);
			}
			else
			{
				Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;
				List<object> friendsObj = dict["data"] as List<object>;

				invitableFriends.Clear();

				foreach (var item in friendsObj)
				{

					Dictionary<string, object> d = (Dictionary<string, object>)item;

					FacebookUser user = new FacebookUser(d, false);
					invitableFriends.Add(user);
				}
			}
		};

		FB.API("me/invitable_friends", HttpMethod.GET, callback);
	}

	#endregion
	/// <summary>
	/// Shares a fixed page link with the given title and description and the picture URL from
	/// OnLineSetting.instance.FacebookSharePicUrl; the callback only logs.
	/// </summary>
	public static void ShareContentToFacebook(string _shareLink, string _shareTitle, string _shareDescripiton, string _imagePath){
		FacebookDelegate<IShareResult> callback = delegate(IShareResult result) {
			if (!string.IsNullOrEmpty (result.Error)) {
				Debug.LogError ("Error:" + result.Error);
			} else {
				Debug.LogError ("RawResult:" + result.RawResult);
			}
		};

		FB.ShareLink(
			new Uri("https://www.facebook.com/Solvilin-Shoot-And-Run-Community-1568874486761799/?fref=ts"),
			_shareTitle, _shareDescripiton, new Uri(OnLineSetting.instance.FacebookSharePicUrl),
			callback);

	}

	/// <summary>
	/// _imagePath is wrapped in new Uri, so it must be an absolute URI string. An empty _user is
	/// passed to the SDK as the recipient.
	/// </summary>
	public static void FeedContentToUser(string _imagePath, string _user = ""){
		
		FacebookDelegate<IShareResult> callback = delegate (IShareResult result) {
			if (!string.IsNullOrEmpty (result.Error)) {
				Debug.LogError (result.Error);
			} else {
				Debug.LogError ("------success------");
			}
		};

		FB.FeedShare (
			_user,
			new Uri(feedLink),
			feedTitle, feedCaption, feedDescription, new Uri(_imagePath), feedMediaSource,
			callback
		);
	}

	#region log

	public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
	{
		if (!openFacebook){
			return;
		}
	}

	public static void LogPurchase(float logPurchase, string currency = "USD", Dictionary<string, object> parameters = null)
	{
		if (!openFacebook){
			return;
		}
	}

	#endregion

	/// <summary>
	/// Unsubscribes itself from BuyRolePopup.ChooseSolviLin so each subscription runs once, then
	/// reverts to LastSelectedGun if the current gun is not bought.
	/// </summary>
	static void ChooseRole()
	{
		BuyRolePopup.ChooseSolviLin -= ChooseRole;


		if (!SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID).IsBought)
		{
			SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID = SingletonMonoBehaviour<GunViewController>.Instance.LastSelectedGun;
		}
	}
                

	/// <summary>
	/// The work argument is ignored; the method only raises OnLoginNetWork.
	/// </summary>
	public static void NetWork(bool work)
	{
		if (OnLoginNetWork != null)
			OnLoginNetWork ();

	}

	public static void LoginForCurrentUserSession()
	{
		if (!openFacebook)
			return;

		if (initialized)
		{
		}
	}

	/// <summary>
	/// Runs only after OnInitComplete. It clears the id, logs out of LLParseManager, then raises
	/// OnLogoutEvent.
	/// </summary>
	public static void Logout()
	{
		if (!openFacebook)
			return;

		if (initialized)
		{
			FB.LogOut();
			CurrentUserId = null;

			SingletonMonoBehaviour<LLParseManager>.Instance.LogoutFacebook();

			if (OnLogoutEvent != null)
			{
				OnLogoutEvent();
			}
		}
	}

	/// <summary>
	/// Appends without checking for duplicates and rewrites the whole list as JSON. That JSON is
	/// what the InvitedFriends getter parses back into FacebookUser objects.
	/// </summary>
	public static void AddInvitedFriend(FacebookUser user)
	{
		if (!openFacebook)
			return;

		invitedFriends.Add(user);

		var json = JsonConvert.SerializeObject(invitedFriends);
		CustomPlayerPrefs.SetString(INVITED_FRIENDS, json, true);

		if (OnInvitedFriendsChanged != null)
		{
			OnInvitedFriendsChanged ();
		}
	}

	/// <summary>
	/// Removes entries by userName and rewrites storage, but does not raise
	/// OnInvitedFriendsChanged.
	/// </summary>
	public static void RemoveInviteFrend(string _userName)
	{
		if (!openFacebook)
			return;

		for (int i = 0; i < invitedFriends.Count; i++) {
			if (invitedFriends [i].userName.Equals (_userName)) {
				invitedFriends.RemoveAt (i);
			}
		}

		var json = JsonConvert.SerializeObject(invitedFriends);
		CustomPlayerPrefs.SetString(INVITED_FRIENDS, json, true);
	}

	/// <summary>
	/// Combines several Graph calls into one request whose batch parameter is a JSON array built by
	/// string concatenation. For example, GET with {"me"} gives [{"method":"GET",
	/// "relative_url":"me"},]. It needs a current access token.
	/// </summary>
	public static void BatchRequest(HttpMethod method, string[] requests, Facebook.FacebookResultDelegate<List<string>> result)
	{
		if (!openFacebook)
			return;

		FacebookDelegate<IGraphResult> cb = delegate(IGraphResult result2) {
			// On error the result delegate is never invoked, so callers such as LoadUserData get
			// no signal.
			if (result2.Error != null) {
				Debug.LogError("--------result2Error------------" + result2.Error);
				return;
			}

			if (result2.RawResult != null) {
				var batchResults = (List<object>)Facebook.MiniJSON.Json.Deserialize(result2.RawResult);
				List<string> requestResult = new List<string>();
				// Only dictionary items that have a body key are kept, in response order. A
				// skipped item shifts later bodies down, so indexes may not match the requests.
				foreach (var item in batchResults) {
					if (!(item is Dictionary<string, object>))
						continue;
					var itemDict = (Dictionary<string, object>)item;
					if (!itemDict.ContainsKey("body")) {
						continue;
					}
					requestResult.Add((string)itemDict["body"]);

				}

				if (result != null) {
					result.Invoke(requestResult);
				}
			}
		};

		var query = new System.Collections.Generic.Dictionary<string, string>();

		var jsonRequests = "[";
		foreach (var item in requests) {
			jsonRequests += "{\"method\":\"" + method + "\", \"relative_url\":\"" + item + "\"}," ;
		}

		jsonRequests += "]";

		query["batch"] = jsonRequests;
		query["method"] = "POST";
		query["access_token"] = AccessToken.CurrentAccessToken.TokenString;

		FB.API("/", HttpMethod.GET, cb, query);
	}

	public static string ProfilePhotoURLForUser(string userID, bool highRes = true)
	{
		if (!openFacebook)
			return string.Empty;

		// For example, userID "42" with highRes true fills the 128×128 template with 42 in place
		// of {0}.
		string url = string.Format((highRes) ? grapUrlHighRes : graphUrl, userID);
		return url;
	}

	/// <summary>
	/// Counts each pair of a friend and an invited entry that share a userID. Three friends, two of
	/// them invited, give 2; a duplicated invited entry counts twice. InvitedFriends re-parses
	/// storage on every outer iteration.
	/// </summary>
	public static int GetIniteGemsNum()
	{
		int num = 0;

		foreach (var item in Friends) {
			foreach (var friend in InvitedFriends) {
				if (item.userID.Equals (friend.userID))
					num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Sends the request to exactly one recipient. The message reads
	/// FacebookUser.CurrentUser.userName, so the current user must already be loaded.
	/// </summary>
	public static void InviteToApp(FacebookUser user, Facebook.FacebookOnCompleteDelegate sended = null)
	{
		if (!openFacebook)
			return;

		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			UIManager.Instance.OpenDialog ("gui.DialogPopup.content", "gui.DialogPopup.title", "gui.button.ok", null, DialogMood.Common, DialogType.other);
			return;
		}

		FacebookDelegate<IAppRequestResult> callback = delegate(IAppRequestResult result) {

			Debug.LogError("resultError:" + result.Error);
			Debug.LogError("resultRawResult:" + result.RawResult);

			Dictionary<string, object> dict = (Dictionary<string, object>)result.ResultDictionary;
			bool isSended = false;
			// The request counts as sent only when the result has a non-empty "to" entry.
			if (dict.ContainsKey("to"))
			{
				isSended = !string.IsNullOrEmpty(dict["to"].ToString());
			}

			if (sended != null)
			{
				sended(isSended);
			}
		};

		FB.AppRequest(
			message:			string.Format("Hey, {0}! {1} invites you to play Solvilin Run Let's join the fun!", user.userName, FacebookUser.CurrentUser.userName),
			to:					new List<string>() { user.userID },
			filters: 			null,
			excludeIds:			null,
			maxRecipients: 		1,
			data:				"",
			title: 				"Solvilin Run",
			callback:			callback);
	}

	/// <summary>
	/// On success it logs the click and, if the user is not logged in, opens the login popup
	/// through openFacebookLogin(null).
	/// </summary>
	public static void AppInivte()
	{
		FacebookDelegate<IAppInviteResult> callback = delegate(IAppInviteResult result) {
			if (!string.IsNullOrEmpty(result.Error))
            {
				Debug.LogError("-----AppInivte-------result.Error----------" + result.Error);
            }
            else
            {
                DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, "Facebook Invit Suc");
                if (FB.IsLoggedIn) { return; }
                openFacebookLogin(null);
            }
        };
        FB.Mobile.AppInvite(
			new Uri("https://fb.me/YOUR_APP_LINK_ID"),
			new Uri("http://cdn.example/global/img/6D0FCF29-9302-4ABA-8C6C-66DE45AF34EB.png"),
			callback);
	}

	/// <summary>
	/// Returns null when Facebook is disabled, when the result has an error, or when the raw result
	/// is not a JSON object.
	/// </summary>
	public static Dictionary<string, object> FBResultParse(IResult result)
	{
		if (!openFacebook)
			return null;

		if (!string.IsNullOrEmpty(result.Error))
		{
			CustomDebug.LogError(result.Error);
		}
		else
		{
			return Facebook.MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;
		}

		return null;
	}

	public static void LoadUserData(System.Action callback = null)
	{
		if (!openFacebook)
			return;

		try {
			Facebook.FacebookResultDelegate<List<string>> r = delegate(List<string> result) {
				// With fewer than three bodies the method stops silently, and neither callback nor
				// OnCurrentUserLoadedEvent fires.
				if (result.Count < 3)
					return;

				var userInfo    = (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(result[0]);// result[0] is your basic information about yourself
				var friendsList = (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(result[1]);// result [1] is your friendsList about signed up friend for this app
				var invitableFriendsList = (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(result[2]);// result [2] is full friendsList for me including no signed up friend for this app

				// Setting the current user first lets IsLoggedIn become true while the rest of the
				// data is still being applied.
				FacebookUser.SetCurrentUser(new FacebookUser(userInfo, false));

				friends.Clear();

				object friendsObj = null;
				if (friendsList.TryGetValue("data", out friendsObj))
				{
					List<object> friendsData = friendsObj as List<object>;
					foreach (var item in friendsData) {
						Dictionary<string, object> d = (Dictionary<string, object>)item;

						FacebookUser user = new FacebookUser(d,false);
						friends.Add(user);

						FacebookUser fUser = InvitedFriends.Find(t => t.userName.Equals(user.userName));
						testName.Add (user.userName);
						if (fUser != null)
						{
							RemoveInviteFrend(fUser.userName);
						}
					}
				}

				invitableFriends.Clear();
				friendsObj = null;
				if (invitableFriendsList.TryGetValue("data", out friendsObj)) {
					List<object> invitableData = friendsObj as List<object>;
					foreach (var item in invitableData) {
						Dictionary<string, object> d = (Dictionary<string, object>)item;
						FacebookUser user = new FacebookUser(d, false);
						invitableFriends.Add(user);
					}
					// Uses string.CompareTo, which is culture-sensitive. LoadInviteStateData runs
					// only when the invitable response has a data array.
					invitableFriends.Sort((x, y) => x.userName.CompareTo(y.userName));
					LoadInviteStateData ();
				}
				// When the caller passes a callback, OnCurrentUserLoadedEvent is not raised.
				if (callback == null) {
					if (OnCurrentUserLoadedEvent != null) {
						OnCurrentUserLoadedEvent ();
					}
				} else {
					callback ();
				}

			};

			BatchRequest(HttpMethod.GET, new string[] {
				"me",
				"me/friends",
				"me/invitable_friends"
			}, r);
		} catch (Exception ex) {
			Debug.LogError ("facebook LoadUserData:" + ex.Message);
		}
	}

	/// <summary>
	/// Maps userName to a state code, so two friends with the same name share one entry.
	/// </summary>
	public static Dictionary<string, int> InviteState = new Dictionary<string, int> ();


	public static string INVITE_STATE = "inviteStateData";

	/// <summary>
	/// 0 -- Invite Friend
	/// 1 -- Sended
	/// 2 -- Can Reward
	/// 3 -- Received
	/// </summary>
	public static void LoadInviteStateData()
	{
		// Stored states replace the in-memory dictionary, new invitable names start at 0, and
		// friends below state 2 are promoted to 2. For example, stored {"A":1} with A now a friend
		// becomes {"A":2}.
		if (!string.IsNullOrEmpty (CustomPlayerPrefs.GetString (INVITE_STATE))) {
			InviteState = MiniJSON.Json.Deserialize<Dictionary<string, int>> (CustomPlayerPrefs.GetString (INVITE_STATE));

		}

		foreach (var item in invitableFriends) {

			if (!InviteState.ContainsKey (item.userName))
				InviteState.Add (item.userName, 0);

		}

		foreach (var f in friends) {
			Debug.LogError ("-------userName------:" + f.userName);
			// The less-than-2 check keeps state 3 from being reset to 2.
			if (InviteState.ContainsKey (f.userName) && InviteState [f.userName] < 2) {
				InviteState [f.userName] = 2;
			}
		}
		SaveInviteFriendData ();
	}

	public static void SendInviteToFriend(string _userName)
	{
		// Names not already present are ignored, but the dictionary is saved anyway.
		if (InviteState.ContainsKey (_userName))
			InviteState [_userName] = 1;
		SaveInviteFriendData ();
	} 

	public static void RemoveInviteToFriend(string _userName){
		if (InviteState.ContainsKey (_userName))
			InviteState [_userName] = 3;
		SaveInviteFriendData ();
	}

	public static void SaveInviteFriendData()
	{
		var json = MiniJSON.Json.Serialize (InviteState);

		CustomPlayerPrefs.SetString (INVITE_STATE, json, true);
	}

	/// <summary>
	/// Counts states 2 and 3 alike, so {A:0, B:2, C:3} gives 2.
	/// </summary>
	public static int GetRewardNum()
	{
		int num = 0;

		foreach (var item in InviteState) {
			if (item.Value >= 2)
				num++;
		}
		return num;
	}

	#region unload friends data

	public static void UnloadInvitableFriend(FacebookUser user)
	{
		// Frees the cached photo texture before removing the user from the list.
		TextureCache.UnloadTexture(user.profilePhotoURL);
		invitableFriends.Remove(user);
	}

	static void UnloadInvitableFriends()
	{
		if (invitableFriends.Count > 0)
		{
			// Iterates backwards because each call removes the element at the current index.
			for (int i = invitableFriends.Count - 1; i >= 0; i--)
			{
				UnloadInvitableFriend(invitableFriends[i]);
			}
		}
	}

	static void UnloadFriends()
	{
		if (friends.Count > 0)
		{
			for (int i = friends.Count - 1; i >= 0; i--)
			{
				FacebookUser t = friends[i];

				TextureCache.UnloadTexture(t.profilePhotoURL);
				friends.Remove(t);
			}
		}
	}

	#endregion

	public static void openFacebookLogin(BaseUI uBI)
	{
		// Asks UIRelationshipMaintenance whether the popup may open over the current screen,
		// passing this method itself as the third argument.
		bool res = UIRelationshipMaintenance.CanOpenUI(UIManager.Instance.CurrentScreen, UIScreens.FacebookLoginPopup, openFacebookLogin);

		if (res)
		{
			FacebookLoginPopup ufb = UIManager.Get (UIScreens.FacebookLoginPopup) as FacebookLoginPopup;
			ufb.isInviteOpen = true;
			ufb.Open(false);
		}

		// When this runs as a BaseUI OnClose handler, it unsubscribes so it fires only once.
		if (uBI != null) {
			uBI.OnClose -= openFacebookLogin;
		}
	}

}
