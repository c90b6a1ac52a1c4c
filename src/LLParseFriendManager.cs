/*
 * Fetches friend lists from a remote friend service, hands the parsed results to NewFriendManager
 * or LLParseManager, and downloads avatar and banner images. Each public request method fills a
 * GenericNetworkManager.NetworkRequest with form fields and a URL, then passes a private callback.
 * Each callback goes on only when resultCode is 0 and the JSON "code" equals 200. Avatar handling
 * chains two coroutines: one downloads the image bytes, the other uploads them, stores the
 * returned file name in CustomPlayerPrefs and submits it with a user name.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;
using System;

public class LLParseFriendManager : MonoBehaviour {
	/// <summary>
	/// Invoked with no arguments only after a successful Facebook friend response has been stored,
	/// so listeners can refresh. It stays null until someone subscribes.
	/// </summary>
	public static Action GetFriendData;

	private static LLParseFriendManager instance;
	/// <summary>
	/// Creates the singleton lazily by attaching this component to a new empty GameObject, which
	/// gives the coroutines below a live MonoBehaviour to run on. The field is assigned only here,
	/// so a copy of this component added any other way is not what Instance returns.
	/// </summary>
	public static LLParseFriendManager Instance
	{
		get{
			if(instance == null)
			{
				GameObject go = new GameObject();
				instance = go.AddComponent<LLParseFriendManager>();
			}

			return instance;
		}
	}

	public void GetThreeSidesFriend()
	{
		// Returning here means no request is sent and no callback fires, so NewFriendManager keeps
		// whatever friend data it already had.
		if(!OnLineSetting.instance.IosSettingShow)
		{
			return;
		}

		GenericNetworkManager.NetworkRequest nr = new GenericNetworkManager.NetworkRequest();
		// PlatformId and LanaguageVersionCode tell the server whose friend list to return.
		nr.WWWformData.Add("userId", LLParseManagerOURS.Instance.PlatformId);
		nr.WWWformData.Add("userType", LLParseManagerOURS.Instance.LanaguageVersionCode);
		Debug.LogError("LLParseManagerOURS.Instance.PlatformId:" + LLParseManagerOURS.Instance.PlatformId);
		nr.url = "http://friends.game.example:8080/game/readFriendsList";
		nr.printResult = true;
		GenericNetworkManager.Instance.GenericAPICall(nr, CallBackUserFriend);
	}

	private void CallBackUserFriend(GenericNetworkManager.NetworkResult nr)
	{
		// A missing "code" or "msg" key, or a non-numeric code, throws here, because nothing
		// catches it.
		if(nr.resultCode == 0)
		{
			Dictionary<string, object> nrDate = nr.jsonData;

			ResultType returnType = new ResultType();
			returnType.code = int.Parse(nrDate["code"].ToString());
			returnType.msg = nrDate["msg"].ToString();

			if(returnType.code == 200)
			{
				// The server must put an object under "data" with an array under "list". The casts
				// throw otherwise.
				Dictionary<string, object> returnDate = (Dictionary<string, object>) nrDate["data"];

				object[] list = (object[])returnDate["list"];

				NewFriendManager.Instance.GetThreeSidesFriendData(list);
			}

		} else {
			Globals.DebugError ("==========网络异常==========");
		}
	}

	public void GetRecommendFriend(string _maxScore, string _minScore, string _num)
	{
		if(!OnLineSetting.instance.IosSettingShow)
		{
			return;
		}

		GenericNetworkManager.NetworkRequest nr = new GenericNetworkManager.NetworkRequest();
		nr.WWWformData.Add("maxScore", _maxScore);
		nr.WWWformData.Add("minScore", _minScore);
		nr.WWWformData.Add("num", _num);
		nr.url = "http://friends.game.example:8080/game/recommondFriends";
		nr.printResult = true;
		GenericNetworkManager.Instance.GenericAPICall(nr, CallBackRecommendFriend);
	}

	private void CallBackRecommendFriend(GenericNetworkManager.NetworkResult nr)
	{
		if(nr.resultCode == 0)
		{
			Dictionary<string, object> nrDate = nr.jsonData;

			ResultType returnType = new ResultType();
			returnType.code = int.Parse(nrDate["code"].ToString());
			returnType.msg = nrDate["msg"].ToString();

			if(returnType.code == 200)
			{
				Dictionary<string, object> returnDate = (Dictionary<string, object>) nrDate["data"];

				object[] list = (object[])returnDate["list"];
				NewFriendManager.Instance.GetRecommendFriendData(list);
			}

		} else {
			Globals.DebugError ("==========网络异常==========");
		}
	}

	public void GetRecommendNodeFriend(int _availableNode, Action<List<PlayerInfo>> action)
	{
		if(!OnLineSetting.instance.IosSettingShow)
		{
			return;
		}

		GenericNetworkManager.NetworkRequest nr = new GenericNetworkManager.NetworkRequest();
		// The lambda below captures _availableNode and action, so the shared callback knows which
		// node was asked for and whom to notify.
		nr.WWWformData.Add("availableNode", _availableNode.ToString());
		nr.url = "http://friends.game.example:8080/game/recommondNodeFriends";
		nr.printResult = true;
		GenericNetworkManager.Instance.GenericAPICall(nr, result => CallBackRecommendNodeFriend(result, _availableNode, action));
	}

	private void CallBackRecommendNodeFriend(GenericNetworkManager.NetworkResult nr, int friendNode, Action<List<PlayerInfo>> nodeFriendCallBack)
	{
		if(nr.resultCode == 0)
		{
			Dictionary<string, object> nrDate = nr.jsonData;

			ResultType returnType = new ResultType();
			returnType.code = int.Parse(nrDate["code"].ToString());
			returnType.msg = nrDate["msg"].ToString();

			if(returnType.code == 200)
			{
				Dictionary<string, object> returnDate = (Dictionary<string, object>) nrDate["data"];

				object[] list = (object[])returnDate["list"];
				NewFriendManager.Instance.GetNodeFriendData(list, friendNode);
			}
				
			// This runs whenever the transport succeeded, even if code was not 200. In that case
			// the caller receives GetGameStarFriends for the node, built from whatever data
			// NewFriendManager already held.
			if(nodeFriendCallBack != null)
			{
				nodeFriendCallBack(NewFriendManager.Instance.GetGameStarFriends(friendNode, 4));
			}

		} else {
			Globals.DebugError ("==========网络异常==========");
		}
	}

	/// <summary>
	/// 获取Facebook好友
	/// </summary>
	public void GetFacebookFriends()
	{
		// Unlike the other friend requests, this one has no IosSettingShow check and always sends.
		GenericNetworkManager.NetworkRequest nr = new GenericNetworkManager.NetworkRequest();

		List<FacebookUser> friends = FacebookManager.Friends;
		string friendIds = string.Empty;
		foreach(FacebookUser friend in friends)
		{
			// Each ID gets a trailing comma, so the IDs "a" and "b" are sent as "a,b,".
			friendIds += friend.userID + ",";
		}

		nr.WWWformData.Add("friendId", friendIds);
		nr.WWWformData.Add("userType", LLParseManagerOURS.Instance.LanaguageVersionCode);
		nr.url = "http://friends.game.example:8080/game/friendList";
		nr.printResult = true;
		GenericNetworkManager.Instance.GenericAPICall(nr, CallBackFacebookFriends);
	}

	private void CallBackFacebookFriends(GenericNetworkManager.NetworkResult nr)
	{
		if(nr.resultCode == 0) //返回0是网络正常访问成功
		{
			Dictionary<string, object> nrDate = nr.jsonData;

			ResultType returnType = new ResultType();
			returnType.code = int.Parse(nrDate["code"].ToString());

			if(returnType.code == 200)
			{
				returnType.msg = nrDate["msg"].ToString();

				// Here "data" is the array itself, while in the other responses the array sits
				// under data.list.
				object[] list = (object[])nrDate["data"];
				List<LLParseUserPrefs> userPrefs = new List<LLParseUserPrefs>();
				for(int i = 0; i < list.Length; i++)
				{
					LLParseUserPrefs data = new LLParseUserPrefs();
					string fbId = ((Dictionary<string, object>)list[i])["fbId"].ToString();
					data.ObjectId = fbId;

					Dictionary<string, object> newList = (Dictionary<string, object>)list[i];
					string topScore = newList["topScore"].ToString();
					string availableNode = newList["availableNode"].ToString();
					// Each number is parsed in its own try block, so a bad topScore does not block
					// availableNode. A failed parse leaves that field at its default, and the
					// entry is still added.
					try
					{
						data.TopScore = int.Parse(topScore);
					}
					catch(Exception ex)
					{
						Debug.LogError("-----error:" + ex);
					}
					try
					{
						data.CurrentNode = int.Parse(availableNode);
					}
					catch(Exception ex)
					{
						Debug.LogError("-----error:" + ex);
					}

					userPrefs.Add(data);
				}

				// Recommended friends are cleared before the new list is stored, and the event
				// fires last, so listeners see the updated data.
				NewFriendManager.Instance.ClearRecommendFriend();
				SingletonMonoBehaviour<LLParseManager>.Instance.UpdateFriendData(userPrefs, false);
				if(GetFriendData != null)
				{
					GetFriendData();
				}
			}

		} else {
			Debug.Log ("------网络异常------" + nr.resultCode);
		}
	}

#region 微信或者FB头像
	/// <summary>
	/// 加载玩家头像
	/// </summary>
	/// <param name="strIconUrl">玩家头像的Url地址</param>
	public void LoadPlayerIcon(string strIconUrl)
	{
		StartCoroutine(GetIconTexture2D(strIconUrl));
	}

	private IEnumerator GetIconTexture2D(string strIconUrl)
	{
		WWW loader = new WWW(strIconUrl);
		yield return loader;

		// On a download error the coroutine just ends: nothing is uploaded and the stored icon
		// name stays as it was.
		if(loader.isDone && string.IsNullOrEmpty(loader.error))
		{
			byte[] iconBytes = loader.bytes;

			StartCoroutine(LoadTexture(iconBytes));
		}
	}

	private IEnumerator LoadTexture(byte[] iconBytes)
	{
		yield return new WaitForEndOfFrame();

        WWWForm form = new WWWForm();
        // The raw image bytes are posted as "fileData". The reply is parsed as JSON, and
        // data.fileName holds the stored name.
        form.AddBinaryData("fileData", iconBytes);
        WWW www = new WWW("http://friends.game.example:8080/game/upload", form);

        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            // Any missing key, bad cast or parse failure lands in the catch and is only logged. In
            // that case the prefs are not changed and nothing is submitted.
            try
            {
				string textUrl = www.text;
				Debug.LogError("textUrl:" + textUrl);
                Dictionary<string, object> nrDate = MiniJSON.Json.Deserialize<Dictionary<string, object>>(textUrl);

                ResultType returnType = new ResultType();
                returnType.code = int.Parse(nrDate["code"].ToString());

                if (returnType.code == 200)
                {
                    Dictionary<string, object> returnDate = (Dictionary<string, object>)nrDate["data"];

                    string ShowTextureName = returnDate["fileName"].ToString();
					// GameVersionController picks both the prefs key and which user name is
					// submitted: the WeChat name or the LLParseManager current user's name.
					if(LLParseManagerOURS.Instance.GameVersionController())
					{
						CustomPlayerPrefs.SetString("PalyerWeChatIcon", ShowTextureName, true);	//玩家头像
						Debug.LogError("PalyerWeChatIcon:" + ShowTextureName);
						LLParseManagerOURS.Instance.SubmitUserInfo (WeChatManager.CurrentWeChatUserName, ShowTextureName);	//提交上传排行榜
					}
					else
					{
						CustomPlayerPrefs.SetString("PalyerFacebookIcon", ShowTextureName, true);	//玩家头像
						Debug.LogError("PalyerFacebookIcon:" + ShowTextureName);
						LLParseManagerOURS.Instance.SubmitUserInfo (SingletonMonoBehaviour<LLParseManager>.Instance.CurrentUser.Name, ShowTextureName);	//提交上传排行榜
					}

                }
            }
            catch (Exception ex)
            {
				Debug.LogError("LogError:" + ex);
            }
        }
	}

	private string currentPalyerWeChatIcon;
	public string CurrentPalyerWeChatIcon
	{
		get{
			// Reads CustomPlayerPrefs on every access. The backing field only caches the last
			// value read.
			currentPalyerWeChatIcon = CustomPlayerPrefs.GetString("PalyerWeChatIcon");
			return currentPalyerWeChatIcon;
		}
	}

	/// <summary>
	/// Same as above: reads the Facebook icon key fresh on every get.
	/// </summary>
	private string currentPalyerFacebookIcon;
	public string CurrentPalyerFacebookIcon
	{
		get{
			currentPalyerFacebookIcon = CustomPlayerPrefs.GetString("PalyerFacebookIcon");
			return currentPalyerFacebookIcon;
		}
	}
#endregion

	//获取活动头图
	public void StartGetTexture(string _textureUrl, Action<Texture2D> resultDelegate)
	{
		StartCoroutine(GetTexture2D(_textureUrl, resultDelegate));
	}

	private IEnumerator GetTexture2D(string _textureUrl, Action<Texture2D> resultDelegate)
	{
		WWW loader = new WWW(_textureUrl);
		yield return loader;
		
		// resultDelegate is called only when the download succeeds. If textureNonReadable throws,
		// the delegate receives null. On a download error it is never called, so callers must not
		// wait on it.
		if(loader.isDone && string.IsNullOrEmpty(loader.error))
		{
			Texture2D texture = null;
			try
			{
				texture = loader.textureNonReadable;
			}
			catch(Exception ex)
			{
				Debug.LogError("-------Exception-----" + ex);
			}

			resultDelegate(texture);
		}
	}

}

/// <summary>
/// Represents a target that can be notified of push notifications.
/// </summary>
public class LLParseInstallation : LLParseObject
{
	/// <summary>
	/// The device token, if this is an iOS device.
	/// </summary>
	public string deviceToken;
	
	/// <summary>
	/// The channels to which this installation is subscribed.
	/// </summary>
	public List<string> channels = new List<string>();
}
