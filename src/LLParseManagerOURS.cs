#region using

using System;
using System.Collections.Generic;
using UnityEngine;

#if UNITY_ANDROID || UNITY_IPHONE || UNITY_STANDALONE_WIN || UNITY_EDITOR
using Facebook.Unity;
#endif
#endregion

/// <summary>
/// OURS数据管理者
/// </summary>
public class LLParseManagerOURS
{
    //Parse中的用户名       //*** 請不要改變以下參數 ***//
    [Button]
    const string but = "LoginDataTest";

    public string userid = "4244522";

    private static LLParseManagerOURS instance;

    /// <summary>
    /// 獲取好友數據事件
    /// </summary>
    public static Action GetFriendData;
	public static Action LoginCallBack;

    public Action<bool> SetSortIdAction;

    public Action loadDataEnd;

    public bool LoginSuccess = false;

    public string PlatformId;

    public static string WECHAT_ID="WCUserId";

    public static string FACEBOOK_ID="FBUserId";

    public bool IsNewAward = false;

    public bool IsDayAward=false;
    /// <summary>
    /// 登录成功充值数据拉取成功
    /// </summary>
    public static event Action OnLoginSucceedAfterFetch; 

    /// <summary>
    /// 获得每日奖励成功回调
    /// </summary>
    public static Action GetDayAwardSuccess;

    /// <summary>
    /// 反馈回调
    /// </summary>
    public static Action FeedBackSuccess;
    public static Action FeedBackError;
    public static Action FeedBackAboutError;
    public static Action FeedImproperString;
    public List<string> tempNotice;
    public static LLParseManagerOURS Instance
    {
        get
        {
            if (instance == null) 
            {
                instance = new LLParseManagerOURS ();
            }
            return instance;
        }
    }
    /// <summary>
    /// 遊戲版本判斷：微信YES ０
    /// </summary>
    public bool GameVersionController()
    {
        return false;
    }
    /// <summary>
    /// 返回国际化的版本号
    /// </summary>
    public string LanaguageVersionCode
    {
		get {
			if (GameVersionController ()) {
				return "3";
			} else {
				return "1";
			}
		}
        
		
    }

    #region===============================LOGIN======================================

    public void LoginWithUsers(string _PlatformId)
    {
        if (!Instance.GameVersionController())
        {
            UIManager.Instance.ShowShieldUIPopus();
        }

        LoginSuccess = false;
        PlatformId = _PlatformId;

        GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();
        nq.WWWformData.Add("fbId", _PlatformId);
        nq.WWWformData.Add("userId", userid);
        nq.WWWformData.Add("userType", instance.LanaguageVersionCode);
        nq.WWWformData.Add("version", SkyNet.GetVersionCode());
        nq.url = "http://game-server.example:8080/game/login";
        nq.printResult = true;
        if (Instance.GameVersionController())
        {
            GenericNetworkManager.Instance.GenericAPICall(nq, CallbackWeChatLogin);
        }
        else
        {
            GenericNetworkManager.Instance.GenericAPICall(nq, CallbackFacebookLogin);
        }
    }

    private void CallbackWeChatLogin(GenericNetworkManager.NetworkResult nr)
    {
        LoginSuccess = nr.resultCode == 0;

        string weChatIconStr = WeChatManager.CurrentWeChatUserIconUrl;
        LLParseFriendManager.Instance.LoadPlayerIcon(weChatIconStr);
        if (nr.resultCode == 0)
        {
            Dictionary<string, object> jsonData = nr.jsonData;
            ResultType mResultType = new ResultType
            {
                code = int.Parse(jsonData ["code"].ToString()),
                msg = jsonData ["msg"].ToString(),
            };

            if (mResultType.code == 200)
            {
                //Data: {code: 200, data: {achievementData: "",topScore: "3533",gems: "999999999",coins: "900", gunAmmo: "20",currentNode:"20",availableNode: "20", gunData:Object, mapData:Object },msg: "恭喜您，登录成功"}
                Dictionary<string, object> jsonDataTemp = jsonData;
                //***********************判断本地数据为昵称账号，判断此账号是否关联账号************
                if (CustomPlayerPrefs.GetString(WECHAT_ID).Equals(PlatformId))
                {
                    LoginSubmitToServerInfo();
                    Globals.DebugError("-----提交数据---LoginSubmitToServerInfo");
                }
                   else  if (string.IsNullOrEmpty(CustomPlayerPrefs.GetString(WECHAT_ID)))
                {
                    LoginDownLoadServerData(jsonDataTemp, false);
                }
               
                else
                {
                
                    Globals.DebugError("-----下拉数据---LoginDownLoadServerData");
                    LoginDownLoadServerData(jsonDataTemp);
                }

              
            }
            else if (mResultType.code == 3001)
            {
				LoginSuccess = true;
				if (CustomPlayerPrefs.GetString(WECHAT_ID).Equals(PlatformId))
				{
					LoginSubmitToServerInfo();
					Globals.DebugError("---1--提交数据---LoginSubmitToServerInfo");
				}
				else  if (string.IsNullOrEmpty(CustomPlayerPrefs.GetString(WECHAT_ID)))
				{
                    
					LoginSubmitToServerInfo();
					Globals.DebugError("---2--提交数据---LoginSubmitToServerInfo");

				}
				else
				{
					RestartGame();
				}
				CustomPlayerPrefs.SetString(WECHAT_ID, PlatformId);
            }



            if (LoginCallBack != null)
            {
                LoginCallBack();
            }
			CustomPlayerPrefs.SetString (WECHAT_ID,PlatformId);
			CustomPlayerPrefs.Save ();
            LLParseFriendManager.Instance.GetThreeSidesFriend();
        }
        else
        {
            Globals.DebugError("==========网络异常==========");
        }
        UIManager.Instance.HideShieldUIPopus();
    }

    private void CallbackFacebookLogin(GenericNetworkManager.NetworkResult nr)
    {
        LoginSuccess = nr.resultCode == 0;
        string faceBookIconStr = FacebookManager.ProfilePhotoURLForUser(PlatformId);
        LLParseFriendManager.Instance.LoadPlayerIcon(faceBookIconStr);
        if (nr.resultCode == 0)
        {
            Dictionary<string, object> jsonData = nr.jsonData;
            ResultType mResultType = new ResultType
            {
                code = int.Parse(jsonData["code"].ToString()),
                msg = jsonData["msg"].ToString(),
            };

            if (mResultType.code == 200)
            {
                //Data: {code: 200, data: {achievementData: "",topScore: "3533",gems: "999999999",coins: "900", gunAmmo: "20",currentNode:"20",availableNode: "20", gunData:Object, mapData:Object },msg: "恭喜您，登录成功"}
                Dictionary<string, object> jsonDataTemp = jsonData;
                //***********************判断本地数据为昵称账号，判断此账号是否关联账号************


                if (CustomPlayerPrefs.GetString(FACEBOOK_ID).Equals(PlatformId))
                {
                    LoginSubmitToServerInfo();
                    Globals.DebugError("-----提交数据---LoginSubmitToServerInfo");
                }
                else if (CustomPlayerPrefs.GetString(FACEBOOK_ID).Equals(string.Empty))
                {
                    Globals.DebugError("-----下拉数据---LoginDownLoadServerData:true");
                    LoginDownLoadServerData(jsonDataTemp, false);
                }

                else
                {
                    Globals.DebugError("-----下拉数据---LoginDownLoadServerData");
                    LoginDownLoadServerData(jsonDataTemp);
                }
               

            }
            else if (mResultType.code == 3001)
            {
                if (CustomPlayerPrefs.GetString(FACEBOOK_ID).Equals(PlatformId))
                {
                    LoginSubmitToServerInfo();
                    Globals.DebugError("---1--提交数据---LoginSubmitToServerInfo");
                }
                else if (CustomPlayerPrefs.GetString(FACEBOOK_ID).Equals(string.Empty))
                {
                    LoginSubmitToServerInfo();
                    Globals.DebugError("---2--提交数据---LoginSubmitToServerInfo");

                }

                else
                {
                    RestartGame();
                }
            }

            // ***** FB 
            CustomPlayerPrefs.SetString("FBAccessToken", Facebook.Unity.AccessToken.CurrentAccessToken.TokenString);
            CustomPlayerPrefs.SetString("FBAccessTokenExpiresAt", DateTime.Now.AddDays(1).ToString());

            CustomPlayerPrefs.SetString(FACEBOOK_ID, PlatformId);
            CustomPlayerPrefs.Save();

            if (LoginCallBack != null)
            {
                LoginCallBack();
            }
            LLParseFriendManager.Instance.GetFacebookFriends();
        }
        else
        {
            Globals.DebugError("==========网络异常==========");
        }
        UIManager.Instance.HideShieldUIPopus();
    }

    /// <summary>
    /// 触发器登入微信帖子
    /// </summary>
    /// <param name="userInfo"></param>
    public void LoginInBackgroundWithUser(String userInfo, string loginInfo)
    {
    }

    #endregion

    #region===============================GETDATA======================================

    public string UserIdStr
    {
        get
        {
            return CustomPlayerPrefs.GetString("userId");
        }
        set
        {
            CustomPlayerPrefs.SetString("userId", value);
        }
    }

    public void GetUserData(string _userId)
    {
        if (!string.IsNullOrEmpty(UserIdStr) && !UserIdStr.Equals("0"))
        {
            userid = UserIdStr;
        }
        else
        {
            UserIdStr = _userId;
            userid = UserIdStr;
        }

        GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();
        nq.WWWformData.Add("userId", userid);
        nq.url = "http://game-server.example:8080/game/userData";
        nq.printResult = true;
        GenericNetworkManager.Instance.GenericAPICall(nq, GetDataBack);
    }

    private void GetDataBack(GenericNetworkManager.NetworkResult nr)
    {
        if (nr.resultCode == 0)
        {
       
            Dictionary<string, object> jsonData = nr.jsonData;
            ResultType mResultType = new ResultType
            {
                code = int.Parse(jsonData["code"].ToString()),
                msg = jsonData["msg"].ToString(),
            };

            if (mResultType.code == 200)
            {
                //Data: {code: 200, data: {achievementData: "",topScore: "3533",gems: "999999999",coins: "900", gunAmmo: "20",currentNode:"20",availableNode: "20", gunData:Object, mapData:Object },msg: "恭喜您，登录成功"}
                Dictionary<string, object> jsonDataTemp = jsonData["data"]
                    as Dictionary<string, object>;
                if (jsonDataTemp.ContainsKey("newAward"))
                {
                    if (jsonDataTemp["newAward"].ToString().Equals("1"))
                    {
                        IsNewAward = true;
                        SingletonMonoBehaviour<Profile>.Instance.HasFreeEnergys = true;
                    }
                }
                if (jsonDataTemp.ContainsKey("dayAward"))
                {
                    if (jsonDataTemp["dayAward"].ToString().Equals("0"))
                    {
                        IsDayAward = true;
                    }
                }
            }
            else if (mResultType.code == 3001)
            {
            }
        }
        else
        {
            Globals.DebugError("==========网络异常==========");
        }
    }

    #endregion

    #region  每日奖励

    public void GetDayAward()
    {
        GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();
        nq.WWWformData.Add("userId", userid);

        nq.url = "http://game-server.example:8080/game/updateDayAward";
        nq.printResult = true;
        GenericNetworkManager.Instance.GenericAPICall(nq, GetBackDayAward);
    }

    private void GetBackDayAward(GenericNetworkManager.NetworkResult nr)
    {
        if (nr.resultCode == 0)
        {
            Dictionary<string, object> jsonData = nr.jsonData;
            ResultType mResultType = new ResultType
            {
                code = int.Parse(jsonData["code"].ToString()),
                msg = jsonData["msg"].ToString(),
            };

            if (mResultType.code == 200)
            {
                SingletonMonoBehaviour<Profile>.Instance.Gems = SingletonMonoBehaviour<Profile>.Instance.Gems + 1;
                IsDayAward = true;
                if (GetDayAwardSuccess != null)
                {
                    GetDayAwardSuccess();
                }
            }
        }
        else
        {
            Globals.DebugError("==========网络异常==========");
        }
    }

    #endregion

    /// <summary>
    /// 点开领取好友送的礼物，体力；
    /// </summary>
    private OfferReward bonusReward { get; set; }

    public void GetTheEnergyReward(OfferReward _bonusReward)
    {
        GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();
        nq.WWWformData.Add("userId", userid);
        nq.url = "http://game-server.example:8080/game/updateNewAward";
        nq.printResult = true;
				bonusReward = _bonusReward;
        GenericNetworkManager.Instance.GenericAPICall(nq, BackTheEnergyReward);
    }

    private void BackTheEnergyReward(GenericNetworkManager.NetworkResult nr)
    {
        if (nr.resultCode == 0)
        {
            Dictionary<string, object> jsonData = nr.jsonData;
            ResultType mResultType = new ResultType
            {
                code = int.Parse(jsonData["code"].ToString()),
                msg = jsonData["msg"].ToString(),
            };

            if (mResultType.code == 200)
            {
                IsNewAward = true;
                SingletonMonoBehaviour<Profile>.Instance.HasFreeEnergys = true;
            }
        }
        else
        {
            Globals.DebugError("==========网络异常==========");
        }
        bonusReward = null;
    }

    #region 反馈信息

    public void UserFeedBack(string _email, string _about)
    {
        GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();
        nq.WWWformData.Add("userId", userid);
        nq.WWWformData.Add("email", _email);
        nq.WWWformData.Add("about", _about);
        nq.WWWformData.Add("language", LocalisationManager.Instance.RealLanguageIndex.ToString());
        nq.url = "http://game-server.example:8080/game/addMsg";
        nq.printResult = true;
        GenericNetworkManager.Instance.GenericAPICall(nq, FeedCallBack);
    }

    private void FeedCallBack(GenericNetworkManager.NetworkResult nr)
    {
        if (nr.resultCode == 0)
        {
            Dictionary<string, object> jsonData = nr.jsonData;
            ResultType mResultType = new ResultType
            {
                code = int.Parse(jsonData["code"].ToString()),
                msg = jsonData["msg"].ToString(),
            };

            if (mResultType.code == 200)
            {
                if (FeedBackSuccess != null)
                {
                    FeedBackSuccess();
                }
            }
            else if (mResultType.code == 303)
            {
                //弹出
                UIManager.Instance.OpenDialog(LocalisationManager.Instance.GetTextByKey("gui.DialogPopup.IllegalCharacter") + "\"" + mResultType.msg + "\"", "gui.DialogPopup.IllegalCharacter");

                if (FeedImproperString != null)
                {
                    FeedImproperString();
                }
            }
            else
            {
                if (FeedBackError != null)
                {
                    FeedBackError();
                }
            }
        }
        else
        {
            if (FeedBackError != null)
            {
                FeedBackError();
            }
            Globals.DebugError("==========网络异常==========");
        }
    }

    #endregion

    /// <summary>
    /// 返回字符串
    /// </summary>
    /// <param name="_formKey"></param>
    /// <param name="_value"></param>
    public string AddStringList(string _formKey, string _value)
    {
        return _formKey + "=" + _value;
    }


    #region 验证码
    public void ResetData()
    {
        GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();
        nq.WWWformData.Add("userId", userid);
        nq.url = "http://game-server.example:8080/game/reseatAction";
        nq.printResult = true;
        GenericNetworkManager.Instance.GenericAPICall(nq, CallBackResetData);
    }

    public void ResetRequest()
    {
        GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();
        nq.WWWformData.Add("userId", userid);
        nq.url = "http://game-server.example:8080/game/reseat";
        nq.printResult = true;
        GenericNetworkManager.Instance.GenericAPICall(nq, CallBackResetRequst);
    }

    /// <summary>
    /// 提交答卷
    /// </summary>
    /// <param name="data"></param>
    public void SendAnswerData(object[] data)
    {
        GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();
        nq.WWWformData.Add("userId", userid);
        nq.WWWformData.Add("sortId", CustomPlayerPrefs.GetString("QMCurrentSortID"));
        nq.WWWformData.Add("answer", Facebook.MiniJSON.Json.Serialize(data));
        nq.WWWformData.Add("language", LocalisationManager.Instance.RealLanguageIndex.ToString());
        nq.url = "http://game-server.example:8080/game/questionSubmit";
        nq.printResult = true;
        GenericNetworkManager.Instance.GenericAPICall(nq, CallBackSendAnswerData);
    }

    private void CallBackSendAnswerData(GenericNetworkManager.NetworkResult nr)
    {
        if (nr.resultCode == 0)
        {
            Dictionary<string, object> jsonData = nr.jsonData;
            ResultType mResultType = new ResultType
            {
                code = int.Parse(jsonData["code"].ToString()),
                msg = jsonData["msg"].ToString(),
            };
            if (mResultType.code == 200)
            {
                CustomPlayerPrefs.SetString("QMSortID", CustomPlayerPrefs.GetString("QMCurrentSortID"));
                UIManager.Instance.CurrentScreen.CloseAndNoOpenPreWind();
				UIManager.Instance.OpenReward(10, InGameCurrencyType.Gems, false);
            }
            else if (mResultType.code == 201)
            {
                CustomPlayerPrefs.SetString("QMSortID", CustomPlayerPrefs.GetString("QMCurrentSortID"));
                UIManager.Instance.CurrentScreen.CloseAndNoOpenPreWind();
                UIManager.Instance.OpenDialog("gui.DialogPopup.submittederror", "gui.DialogPopup.title");
            }
            else if (mResultType.code == 303)
            {
                //弹出
                UIManager.Instance.OpenDialog(LocalisationManager.Instance.GetTextByKey("gui.DialogPopup.IllegalCharacter") + "\"" + mResultType.msg + "\"", "gui.DialogPopup.IllegalCharacter");
            }
            else
            {
                UIManager.Instance.OpenDialog("gui.DialogPopup.NetworkError", "gui.DialogPopup.title");
            }
            if (FeedImproperString != null)
            {
                FeedImproperString();
            }
        }
        else
        {
            Globals.DebugError("==========网络异常==========");
        }
    }
    /// <summary>
    /// 获取习卷ID
    /// </summary>
    public void GetSortID()
    {
        GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();
        nq.WWWformData.Add("userId", userid);
        nq.WWWformData.Add("language", LocalisationManager.Instance.RealLanguageIndex.ToString());
        nq.url = "http://game-server.example:8080/game/questionAct";
        nq.printResult = true;
        GenericNetworkManager.Instance.GenericAPICall(nq, CallBackGetSortID);
    }

    private void CallBackGetSortID(GenericNetworkManager.NetworkResult nr)
    {
        if (nr.resultCode == 0)
        {
            Dictionary<string, object> jsonData = nr.jsonData;
            ResultType mResultType = new ResultType
            {
                code = int.Parse(jsonData["code"].ToString()),
                msg = jsonData["msg"].ToString(),
            };
            if (mResultType.code == 200)
            {
                Dictionary<string, object> jsonDataTemp = jsonData["data"] as Dictionary<string, object>;
                string tempSort = CustomPlayerPrefs.GetString("QMSortID");
                if (SetSortIdAction != null)
                {
                    SetSortIdAction(jsonDataTemp != null && tempSort != jsonDataTemp["sortId"].ToString());
                }
                CustomPlayerPrefs.SetString("QMCurrentSortID", jsonDataTemp["sortId"].ToString());
            }
        }
        else
        {
            Globals.DebugError("==========网络异常==========");
        }
    }
  

    /// <summary>
    /// 获取问题列表
    /// </summary>
    public void GetQuestionList()
    {
        GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();
        nq.WWWformData.Add("userId", userid);
        nq.WWWformData.Add("language", LocalisationManager.Instance.RealLanguageIndex.ToString());
        nq.url = "http://game-server.example:8080/game/questionList";
        nq.printResult = true;
        GenericNetworkManager.Instance.GenericAPICall(nq, CallBackGetQuestionList);
    }

    public void CallBackGetQuestionList(GenericNetworkManager.NetworkResult nr)
    {
        if (nr.resultCode == 0)
        {
            Dictionary<string, object> jsonData = nr.jsonData;
            ResultType mResultType = new ResultType
            {
                code = int.Parse(jsonData["code"].ToString()),
                msg = jsonData["msg"].ToString(),
            };
            if (mResultType.code == 200)
            {
                object[] dataTemp = jsonData["data"] as object[];
                QuestionnaireManager.Instance._datas = new List<QuestionnaireData>();
                foreach (Dictionary<string, object> item in dataTemp)
                {
                    QuestionnaireData data = new QuestionnaireData();
                    data._title = item["name"].ToString();
                    data._qid = item["qid"].ToString();
                    data._essential = item["essential"].ToString();
                    switch (item["type"].ToString())
                    {
                        case "1":
                            data._answerType = QuestionnaireData.AnswerType.MultiSelect;
                            var itemsTemp1 = item["question"] as object[];
                            foreach (Dictionary<string, object> ItemTemp in itemsTemp1)
                            {
                                QuestionnaireData.Item itemData = new QuestionnaireData.Item();
                                switch (ItemTemp["qtype"].ToString())
                                {
                                    case "1":
                                        itemData.selectType = QuestionnaireData.SelectEnum.Readme;
                                        break;
                                    case "0":
                                        itemData.selectType = QuestionnaireData.SelectEnum.Select;
                                        break;
                                }
                                itemData.data = ItemTemp["name"].ToString(); ;
                                data._Items.Add(itemData);
                            }
                            break;
                        case "0":
                            data._answerType = QuestionnaireData.AnswerType.SingleSelect;
                            var itemsTemp2 = item["question"] as object[];
                            foreach (Dictionary<string, object> ItemTemp in itemsTemp2)
                            {
                                QuestionnaireData.Item itemData = new QuestionnaireData.Item();
                                switch (ItemTemp["qtype"].ToString())
                                {
                                    case "1":
                                        itemData.selectType = QuestionnaireData.SelectEnum.Readme;
                                        break;
                                    case "0":
                                        itemData.selectType = QuestionnaireData.SelectEnum.Select;
                                        break;
                                }
                                itemData.data = ItemTemp["name"].ToString();
                                data._Items.Add(itemData);
                            }
                            break;
                        case "2":
                            QuestionnaireData.Item itemData3 = new QuestionnaireData.Item();
                            data._answerType = QuestionnaireData.AnswerType.Filling;
                            itemData3.selectType = QuestionnaireData.SelectEnum.Readme;
                            data._Items.Add(itemData3);
                            break;
                    }
                    QuestionnaireManager.Instance._datas.Add(data);
                }
                if (loadDataEnd != null)
                {
                    loadDataEnd();
                }


            }
        }
        else
        {
            Globals.DebugError("==========网络异常==========");
        }
    }
    #endregion

    /// <summary>
    /// 获取公告
    /// </summary>
    public void SendNoticeRequest()
    {
        if (SingletonMonoBehaviour<Profile>.Instance.SendNoticeRequestCount == 1 && !SingletonMonoBehaviour<Profile>.Instance.HasSendNotice)
        {
            GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();
            nq.WWWformData.Add("userId", userid);
            nq.WWWformData.Add("channel", SkyNet.GetChannelNumber());
            nq.WWWformData.Add("version", SkyNet.GetVersionName());
            nq.WWWformData.Add("language", LocalisationManager.Instance.RealLanguageIndex.ToString());
            nq.url = "http://game-server.example:8080/game/getNotice";
            nq.printResult = true;
            GenericNetworkManager.Instance.GenericAPICall(nq, CallBackNotice);
        }

    }
    
    private void CallBackNotice(GenericNetworkManager.NetworkResult nr)
    {
        if (nr.resultCode == 0)
        {
            Dictionary<string, object> jsonData = nr.jsonData;
            ResultType mResultType = new ResultType
            {
                code = int.Parse(jsonData["code"].ToString()),
                msg = jsonData["msg"].ToString(),
            };
            if (mResultType.code == 200)
            {
                Dictionary<string, object> jsonDataTemp = jsonData["data"] as Dictionary<string, object>;
                string NoticeTitle = null;
                string NoticeTime = null;
                string NoticeOverdueTime = null;
                string NoticeContent = null;
                string NoticeBtName = null;
                string NoticeUrl = null;
                if (jsonDataTemp.ContainsKey("title"))
                {
                    NoticeTitle = jsonDataTemp["title"].ToString();

                }
                if (jsonDataTemp.ContainsKey("startTime"))
                {
                    NoticeTime = jsonDataTemp["startTime"].ToString();

                }
                if (jsonDataTemp.ContainsKey("endTime"))
                {
                    NoticeOverdueTime = jsonDataTemp["endTime"].ToString();
                }
                if (jsonDataTemp.ContainsKey("content"))
                {
                    NoticeContent = jsonDataTemp["content"].ToString();
                }
                if (jsonDataTemp.ContainsKey("buttonName"))
                {
                    NoticeBtName = jsonDataTemp["buttonName"].ToString();
                }
                if (jsonDataTemp.ContainsKey("url"))
                {
                    NoticeUrl = jsonDataTemp["url"].ToString();
                }
                if (jsonDataTemp.ContainsKey("frequency"))
                {
                    string frequency = jsonDataTemp["frequency"].ToString();
                    if (frequency == "1")
                    {
                        SingletonMonoBehaviour<Profile>.Instance.SendNoticeRequestCount = 0;
                    }
                    else if (frequency == "2")
                    {
                        SingletonMonoBehaviour<Profile>.Instance.HasSendNotice = true;
                    }
                }
                if (UIManager.Instance.CurrentScreen.ID == UIScreens.MapUI)
                {
                    AnnouncementPopup AP = UIManager.Get<AnnouncementPopup>(UIScreens.AnnouncementPopup);
                    AP.SetInfo(NoticeTitle, NoticeContent, NoticeBtName, NoticeUrl);
                    AP.Open();
                }
                else
                {
                    tempNotice = null;
                    tempNotice = new List<string>();
                    tempNotice.Add(NoticeTitle);
                    tempNotice.Add(NoticeContent);
                    if (NoticeBtName != null)
                    {
                        tempNotice.Add(NoticeBtName);

                    }
                    if (NoticeUrl != null)
                    {
                        tempNotice.Add(NoticeUrl);
                    }
                }
            }
            else
            {
                SingletonMonoBehaviour<Profile>.Instance.HasSendNotice = true;
            }
        }
        else
        {
            SingletonMonoBehaviour<Profile>.Instance.HasSendNotice = true;
#if UN_BM_DEBUG
			Debug.LogError("------网络异常-----");
#endif
        }
    }


    #region===============================Challenge======================================

    public void SendChallageMessage(string targetUserID, Challenge.ChallengeType parameter, float quantity,
                                    int missionID = 0)
    {

    }

    public void GetChallageList()
    {
    }


    public void ChallengeSubmit(string ChallengeId)
    {

    }

    #endregion


    /// <summary>
    /// 玩家初始数据
    /// </summary>
    public void InitializesPlayData()
    {
        SingletonMonoBehaviour<Profile>.Instance.TopScore = 0;
        SingletonMonoBehaviour<Profile>.Instance.Gems = 0;
        SingletonMonoBehaviour<Profile>.Instance.Coins = 0;
        SingletonMonoBehaviour<Profile>.Instance.AvailableNode = 2;
        SingletonMonoBehaviour<Profile>.Instance.CurrentNode = 1;
        SingletonMonoBehaviour<Profile>.Instance.AvailableZone = 1;
        SingletonMonoBehaviour<Profile>.Instance.CurrentZone = 1;
        var tempGunData = new Dictionary<string, object>
        {
            { GunID.BuddyGun + string.Empty, 1 },
        };

        var tempMapData = new Dictionary<string, object>
        {
            { 1 + string.Empty, "[0,3]" },
            { 2 + string.Empty, "[0,0]" },
        };
        SingletonMonoBehaviour<OursParseData>.Instance.ParseMapData(tempMapData);
        SingletonMonoBehaviour<OursParseData>.Instance.ParseAchievementData(new object[0]);
        SingletonMonoBehaviour<OursParseData>.Instance.ParseShopItemData(new Dictionary<string, object>());
    }

    /// <summary>
    /// 从服务器下拉数据
    /// </summary>
    /// <param name="DicDate"></param>
    /// <param name="Bound">If set to <c>true</c> bound.</param>
    public void LoginDownLoadServerData(Dictionary<string, object> DicDate, bool Bound = true)
    {
        try
        {
            SingletonMonoBehaviour<OursParseData>.Instance.ClearData(Bound);
            SingletonMonoBehaviour<Profile>.Instance.ClearData();

            Dictionary<string, object> jsonData = DicDate["data"]
                as Dictionary<string, object>;
            if (jsonData.ContainsKey("achievementData"))
            {
                SingletonMonoBehaviour<OursParseData>.Instance.ParseAchievementData(jsonData["achievementData"] as object[]);
            }
            if (jsonData.ContainsKey("topScore"))
            {
                try
                {
                    SingletonMonoBehaviour<Profile>.Instance.TopScore = int.Parse(jsonData["topScore"].ToString());
                }
                catch (Exception e)
                {
                    Debug.LogError("-----error:" + e);
                }
            }

            if (jsonData.ContainsKey("gems"))
            {
                try
                {
                    SingletonMonoBehaviour<Profile>.Instance.Gems = int.Parse(jsonData["gems"].ToString());
                    SingletonMonoBehaviour<Profile>.Instance.SetGemsNum(SingletonMonoBehaviour<Profile>.Instance.Gems);
                }
                catch (Exception e)
                {
                    Debug.LogError("-----error:" + e);
                }
            }

            if (jsonData.ContainsKey("coins"))
            {
                try
                {
                    SingletonMonoBehaviour<Profile>.Instance.Coins = int.Parse(jsonData["coins"].ToString());
                    SingletonMonoBehaviour<Profile>.Instance.SetCoinsNum(SingletonMonoBehaviour<Profile>.Instance.Coins);
                }
                catch (Exception e)
                {
                    Debug.LogError("-----error:" + e);
                }
            }
            if (jsonData.ContainsKey("availableNode"))
            {
                if (!jsonData["availableNode"].ToString().Equals(string.Empty))
                {
                    try
                    {
                        SingletonMonoBehaviour<Profile>.Instance.AvailableNode =
                            int.Parse(jsonData["availableNode"].ToString());
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("-----error:" + e);
                    }
                }
                else
                {
                    SingletonMonoBehaviour<Profile>.Instance.AvailableNode = 1;
                }
            }

            if (jsonData.ContainsKey("availableZone"))
            {
                try
                {
                    SingletonMonoBehaviour<Profile>.Instance.AvailableZone =
                        int.Parse(jsonData["availableZone"].ToString());
                }
                catch (Exception e)
                {
                    Debug.LogError("-----error:" + e);
                }
            }


            if (jsonData.ContainsKey("currentZone"))
            {
                try
                {
                    SingletonMonoBehaviour<Profile>.Instance.CurrentZone =
                        int.Parse(jsonData["currentZone"].ToString());
                }
                catch (Exception e)
                {
                    Debug.LogError("-----error:" + e);
                }
            }

            if (jsonData.ContainsKey("newAward"))
            {
                try
                {
                    CustomPlayerPrefs.SetInt("FirstLogin", int.Parse(jsonData["newAward"].ToString()));
                }
                catch (Exception e)
                {
                    Debug.LogError("-----error:" + e);
                }
            }

            if (jsonData.ContainsKey("gunData"))
            {
                if (!jsonData["gunData"].ToString().Equals("System.Object[]"))
                {
                    SingletonMonoBehaviour<OursParseData>.Instance.ParseGunData(jsonData["gunData"] as Dictionary<string, object>, Bound);
                }
            }

            if (jsonData.ContainsKey("mapData"))
            {
                if (!jsonData["mapData"].ToString().Equals("System.Object[]"))
                {
                    SingletonMonoBehaviour<OursParseData>.Instance.ParseMapData(jsonData["mapData"] as Dictionary<string, object>);
                }
            }
            if (jsonData.ContainsKey("shopItemData"))
            {
                SingletonMonoBehaviour<OursParseData>.Instance.ParseShopItemData(jsonData["shopItemData"] as Dictionary<string, object>);
            }

            if (jsonData.ContainsKey("currentNode"))
            {
                SingletonMonoBehaviour<Profile>.Instance.CurrentNode = int.Parse(jsonData["currentNode"].ToString());
            }

            if (SingletonMonoBehaviour<Profile>.Instance.CurrentNode > SingletonMonoBehaviour<Profile>.Instance.AvailableNode)
            {
                SingletonMonoBehaviour<Profile>.Instance.CurrentNode = SingletonMonoBehaviour<Profile>.Instance.AvailableNode;
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("---LoginDownLoadServerData---" + ex);
        }

        if (OnLoginSucceedAfterFetch != null)
            OnLoginSucceedAfterFetch();
    }


    /// <summary>
    /// 是否为第一次登录falokbook
    /// </summary>
    /// <returns><c>true</c>, if login facebook was firsted, <c>false</c> otherwise.</returns>
    public bool FirstLoginFacebook()
    {
        if (CustomPlayerPrefs.GetInt("FirstLogin") > 0)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// 判断首次登陆是否已经分享过链接，但是链接没有被点击过
    /// </summary>
    /// <returns></returns>
    public int FirstLoginward()
    {
        if (CustomPlayerPrefs.GetInt("FirstLogin") == 0 && !SingletonMonoBehaviour<ShareResultManager>.Instance.IsShareMessage)
        {
            CustomPlayerPrefs.SetInt("FirstLogin", 1);
			UIManager.Instance.OpenReward(10, InGameCurrencyType.Gems, false);
        }
        return CustomPlayerPrefs.GetInt("FirstLogin");
    }

	public void LoginDataTest()
	{
	}

    public GunID GetGunId(int gunId)
    {
        GunID gun_Id = GunID.BuddyGun;
        switch (gunId)
        {
            case 1:
                gun_Id = GunID.BuddyGun;
                break;
            case 2:
                gun_Id = GunID.Railgun;
                break;
            case 3:
                gun_Id = GunID.M16;
                break;
            case 4:
                gun_Id = GunID.Stick;
                break;
            case 6:
                gun_Id = GunID.Rambo;
                break;
            case 8:
                gun_Id = GunID.PirateCannon;
                break;
            case 14:
                gun_Id = GunID.Rifle;
                break;
			case 15:
				gun_Id = GunID.Chicken;
				break;

        }

        return gun_Id;
    }

    /// <summary>
    /// 发伙伴枪ID
    /// </summary>
    public void BuySolviLin()
    {
        if (!LoginSuccess)
        {
            return;
        }

        GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();

        nq.WWWformData.Add("fbId", PlatformId);
        nq.WWWformData.Add("userType", instance.LanaguageVersionCode);
        nq.WWWformData.Add("userId", userid);
        nq.WWWformData.Add("gunData", SingletonMonoBehaviour<OursParseData>.Instance.GetGunData());
        nq.WWWformData.Add("version", SkyNet.GetVersionCode());
        nq.url = "http://game-server.example:8080/game/updateInfo";
        nq.printResult = true;
        GenericNetworkManager.Instance.GenericAPICall(nq);
    }

    /// <summary>
    /// 提交成就数据
    /// </summary>
	public void AchievementData()
    {
        if (!LoginSuccess)
        {
            return;
        }

        GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();

        nq.WWWformData.Add("fbId", PlatformId);
        nq.WWWformData.Add("userType", instance.LanaguageVersionCode);
        nq.WWWformData.Add("userId", userid);
        nq.WWWformData.Add("achievementData", SingletonMonoBehaviour<OursParseData>.Instance.GetAchievementData());
        nq.WWWformData.Add("version", SkyNet.GetVersionCode());
        nq.url = "http://game-server.example:8080/game/updateInfo";
        nq.printResult = true;
        GenericNetworkManager.Instance.GenericAPICall(nq);
    }

    /// <summary>
    /// 提交金币数量
    /// </summary>
    public void SaveCoinsNum()
    {
        if (!LoginSuccess)
        {
            return;
        }

        GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();

        nq.WWWformData.Add("fbId", PlatformId);
        nq.WWWformData.Add("version", SkyNet.GetVersionCode());
        nq.WWWformData.Add("userType", instance.LanaguageVersionCode);
        nq.WWWformData.Add("userId", userid);
        nq.WWWformData.Add("coins", SingletonMonoBehaviour<Profile>.Instance.Coins.ToString());
        nq.url = "http://game-server.example:8080/game/updateInfo";
        nq.printResult = true;
        GenericNetworkManager.Instance.GenericAPICall(nq);
    }

    /// <summary>
    /// 分享数据
    /// </summary>
    public void SubmitUserInfo(string _userName, string _headUrl)
    {
        if (!LoginSuccess)
        {
            return;
        }
        GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();
        nq.WWWformData.Add("fbId", PlatformId);
        nq.WWWformData.Add("version", SkyNet.GetVersionCode());
        nq.WWWformData.Add("userType", instance.LanaguageVersionCode);
        nq.WWWformData.Add("userId", userid);
        nq.WWWformData.Add("nick", _userName);
        nq.WWWformData.Add("head", _headUrl);
        nq.url = "http://game-server.example:8080/game/updateInfo";
        nq.printResult = true;
        GenericNetworkManager.Instance.GenericAPICall(nq);
    }

    /// <summary>
    /// 提交钻石数量
    /// </summary>
    public void SaveGemsNum()
    {
        if (!LoginSuccess)
        {
            return;
        }

        GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();
        nq.WWWformData.Add("fbId", PlatformId);
        nq.WWWformData.Add("version", SkyNet.GetVersionCode());
        nq.WWWformData.Add("userType", instance.LanaguageVersionCode);
        nq.WWWformData.Add("userId", userid);
        nq.WWWformData.Add("gems", SingletonMonoBehaviour<Profile>.Instance.Gems.ToString());
        nq.url = "http://game-server.example:8080/game/updateInfo";
        nq.printResult = true;
        GenericNetworkManager.Instance.GenericAPICall(nq);
    }

    /// <summary>
    /// 提交商城数据
    /// </summary>
    public void SaveShopDataNum()
    {

        if (!LoginSuccess)
        {
            return;
        }

        GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();
        nq.WWWformData.Add("fbId", PlatformId);
        nq.WWWformData.Add("version", SkyNet.GetVersionCode());
        nq.WWWformData.Add("userType", instance.LanaguageVersionCode);
        nq.WWWformData.Add("userId", userid);
        nq.WWWformData.Add("shopItemData", SingletonMonoBehaviour<OursParseData>.Instance.GetShopItemData());
        nq.url = "http://game-server.example:8080/game/updateInfo";
        nq.printResult = true;
        GenericNetworkManager.Instance.GenericAPICall(nq);
    }

    private void CallBackShopData(GenericNetworkManager.NetworkResult nr)
    {
        if (nr.resultCode == 0)
        {
            Dictionary<string, object> jsonData = nr.jsonData;
            ResultType mResultType = new ResultType();
            mResultType.code = int.Parse(jsonData ["code"].ToString());
            if (mResultType.code == 200)
            {
                mResultType.msg = jsonData ["msg"].ToString();
                Debug.Log
                ("--------------" + mResultType.msg);
            }
            else
            {
            }
                Debug.Log
                ("--------------" + mResultType.msg);
        }
    }

	/// <summary>
	/// 提交数据
	/// </summary>
	public void LoginSubmitToServerInfo(bool isGameOver = false)
    {
        if (!LoginSuccess)
        {
            #if UNITY_EDITOR
            Debug.LogWarning("-------LoginSuccess--is--flase------");
            #endif
            return;
        }

        GenericNetworkManager.NetworkRequest nq = new GenericNetworkManager.NetworkRequest();

        nq.WWWformData.Add("fbId", PlatformId);
        nq.WWWformData.Add("userId", userid);
        nq.WWWformData.Add("version", SkyNet.GetVersionCode());
        nq.WWWformData.Add("userType", instance.LanaguageVersionCode);
        nq.WWWformData.Add("topScore", SingletonMonoBehaviour<Profile>.Instance.TopScore.ToString());
        nq.WWWformData.Add("gems", SingletonMonoBehaviour<Profile>.Instance.Gems.ToString());
        nq.WWWformData.Add("coins", SingletonMonoBehaviour<Profile>.Instance.Coins.ToString());
        nq.WWWformData.Add("gunAmmo", SingletonMonoBehaviour<Profile>.Instance.GunAmmo.ToString());
        nq.WWWformData.Add("currentNode", SingletonMonoBehaviour<Profile>.Instance.CurrentNode.ToString());
        nq.WWWformData.Add("availableNode", SingletonMonoBehaviour<Profile>.Instance.AvailableNode.ToString());
        nq.WWWformData.Add("currentZone", SingletonMonoBehaviour<Profile>.Instance.CurrentZone.ToString());
        nq.WWWformData.Add("availableZone", SingletonMonoBehaviour<Profile>.Instance.AvailableZone.ToString());
        nq.WWWformData.Add("newAward", FirstLoginward().ToString());

        nq.WWWformData.Add("achievementData", SingletonMonoBehaviour<OursParseData>.Instance.GetAchievementData());
        nq.WWWformData.Add("mapData", SingletonMonoBehaviour<OursParseData>.Instance.GetMapData());
        nq.WWWformData.Add("gunData", SingletonMonoBehaviour<OursParseData>.Instance.GetGunData());
        nq.WWWformData.Add("shopItemData", SingletonMonoBehaviour<OursParseData>.Instance.GetShopItemData());
        nq.url = "http://game-server.example:8080/game/updateInfo";
        nq.printResult = true;
        GenericNetworkManager.Instance.GenericAPICall(nq);
    }


    /// <summary>
    /// 切换账号重启游戏
    /// </summary>
    public void RestartGame()
    {
        SingletonMonoBehaviour<Profile>.Instance.ResetPrefs();
        SingletonMonoBehaviour<Profile>.Instance.FirstLoadData();
        SingletonMonoBehaviour<Profile>.Instance.RestBaseData();
        SingletonMonoBehaviour<Profile>.Instance.InitShopItemData();
        SingletonMonoBehaviour<GunViewController>.Instance.InitWeapon();
    }


    private void CallBackResetData(GenericNetworkManager.NetworkResult nr)
    {
        if (nr.resultCode == 0)
        {
            Dictionary<string, object> jsonData = nr.jsonData;
            ResultType mResultType = new ResultType();
            mResultType.code = int.Parse(jsonData ["code"].ToString());
            if (mResultType.code == 200)
            {
                mResultType.msg = jsonData ["msg"].ToString();
            }

        }
    }

    private void CallBackResetRequst(GenericNetworkManager.NetworkResult nr)
    {
        if (nr.resultCode == 0)
        {
            Dictionary<string, object> jsonData = nr.jsonData;
            ResultType mResultType = new ResultType();
            mResultType.code = int.Parse(jsonData ["code"].ToString());
            if (mResultType.code == 200)
            {
                mResultType.msg = jsonData ["msg"].ToString();
                Debug.Log("--------------" + mResultType.msg);
            }
            else if (mResultType.code == 3001)
            {
                mResultType.msg = jsonData ["msg"].ToString();
            }

        }
    }

    #region===============================挑战======================================

    private void SendChallengeBackCall(GenericNetworkManager.NetworkResult nr)
    {
        if (nr.resultCode == 0)
        {
            Dictionary<string, object> jsonData = nr.jsonData;
            ResultType mResultType = new ResultType();
            mResultType.code = int.Parse(jsonData ["code"].ToString());
            if (mResultType.code == 200)
            {
                mResultType.msg = jsonData ["msg"].ToString();
            }
            else
            {
                Debug.Log("------发送失败--------");
            }
        }
    }

    private void SendChallengeListBackCall(GenericNetworkManager.NetworkResult nr)
    {
    }

    private void ChallengeSubmitBackCall(GenericNetworkManager.NetworkResult nr)
    {
        Dictionary<string, object> jsonData = nr.jsonData;
        ResultType mResultType = new ResultType();
        mResultType.code = int.Parse(jsonData ["code"].ToString());
        if (mResultType.code == 200)
        {
            mResultType.msg = jsonData ["msg"].ToString();
        }
        else
        {
            Debug.Log("------发送失败--------");
        }
    }


    #endregion

}
