/*
 * Loads the in-game message list over HTTP, turns each entry into a RewardItem kept in
 * rewardItemData, and keeps NewDataCount, whose setter raises DataCountChange. UpdateMessage
 * reports one message by id and adds 20 gems when the reply code is 200. GetNetworkResult builds a
 * reply locally from the str template, filled with an invited friend's name and an award flag, and
 * feeds it through the same CallBackMessage path as a server reply. The isStart flag makes the
 * first processed list count new entries by one rule and later lists by another, and
 * RewardDatachange is raised after each successful list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using System.Linq;
using MiniJSON;

public class LLparseMessageManager
{
    public Action RewardDatachange;
    public Action<int> DataCountChange;
    private int newDataCount;
    /// <summary>
    /// Every assignment calls DataCountChange with the new value, including the reset to 0 at the
    /// start of each processed list.
    /// </summary>
    public int NewDataCount
    {
        set
        {
            newDataCount = value;
            DataCountChange(value);
        }
        get
        {
            return newDataCount;
        }
    }
    /// <summary>
    /// Created on first access of Instance and then reused.
    /// </summary>
    private static LLparseMessageManager instance;
    public static LLparseMessageManager Instance
    {
        get
        {
            if (instance == null) instance = new LLparseMessageManager();
            return instance;
        }
    }
    /// <summary>
    /// True until the first successful list has been processed; it selects which counting rule
    /// CallBackMessage uses.
    /// </summary>
    bool isStart = true;
    //接收的数据
    public List<RewardItem> rewardItemData = new List<RewardItem>();
    /// <summary>
    /// Reply text in the server's list format; GetNetworkResult replaces the &amp;%Name&amp; and
    /// &amp;%Num&amp; markers and parses the result as JSON.
    /// </summary>
    string str = "{\"code\":200,\"msg\":\"success\",\"data\":{\"list\":[{\"id\":\"1\",\"title\":\"11111\", \"content\":{\"nick\":\"&%Name&\",\"head\":\"\",\"topScore\":\"500\",\"availableNode\":\"0\"},\"type\":\"1\",\"award\":\"&%Num&\",\"awardContent\":{\"1001\":\"20\",\"2001\":\"1\"},\"endTime\":\"1489967445\",\"startTime\":\"1467967445\"}]}}";
    
    /// <summary>
    /// Posts the user id and the message id as form data; the reply is handled by
    /// UpdateMessageCallBack.
    /// </summary>
    public void UpdateMessage(string id)
    {
        GenericNetworkManager.NetworkRequest request = new GenericNetworkManager.NetworkRequest();
        request.WWWformData.Add("userId", LLParseManagerOURS.Instance.userid);
        request.WWWformData.Add("id", id);
        request.url = "http://messages.example:8080/game/updateMsg";
        request.printResult = true;
        GenericNetworkManager.Instance.GenericAPICall(request, UpdateMessageCallBack);
    }

    void UpdateMessageCallBack(GenericNetworkManager.NetworkResult nr)
    {
        // resultCode 0 means the request itself succeeded; the body's code then decides, and a
        // code that is not an integer makes int.Parse throw.
        if (nr.resultCode == 0)
        {
            //解析数据
            var resultDic = nr.jsonData;
            ResultType result = new ResultType()
            {
                code = int.Parse(resultDic["code"].ToString()),
                msg = resultDic["msg"].ToString()
            };
            if (result.code == 200)
            {
                Profile.Instance.Gems += 20;
            }
        }
    }
    

	/// <summary>
	/// Requests one page of messages for this user, channel, language index and app version; the
	/// reply is handled by CallBackMessage.
	/// </summary>
	public void GetMessageInfo(string _Page)
	{

		//将当前数据发送到服务器端
		GenericNetworkManager.NetworkRequest request = new GenericNetworkManager.NetworkRequest();
		//设置需要延迟发送的参数
		request.WWWformData.Add("userId", LLParseManagerOURS.Instance.userid);
		request.WWWformData.Add("channel", SkyNet.GetChannelNumber());
		request.WWWformData.Add("language", LocalisationManager.Instance.RealLanguageIndex.ToString());
		request.WWWformData.Add("version", SkyNet.GetVersionName());
		request.WWWformData.Add("page", _Page);
		request.url = "http://messages.example:8080/game/getMsgList";
		request.printResult = true;
		//发送请求
		GenericNetworkManager.Instance.GenericAPICall(request, CallBackMessage);

	}


	void CallBackMessage(GenericNetworkManager.NetworkResult nr)
    {
		// Any other resultCode only logs an error; a successful request whose body code is not 200
		// changes nothing.
		if (nr.resultCode == 0)
		{
			//解析数据
			var resultDic = nr.jsonData;
			ResultType result = new ResultType()
			{
                code = int.Parse(resultDic["code"].ToString()),
				msg = resultDic["msg"].ToString()
			};
            if (result.code == 200)
            {
                // data.list arrives from the JSON parser as an object array whose items are
                // string-keyed dictionaries, hence the casts.
                var messageData = (Dictionary<string, object>)resultDic["data"];
                var Mdata = (object[])messageData["list"];
                // Reset before counting so the count reflects only this list.
                NewDataCount = 0;
                for (int i = 0, iMax = Mdata.Length; i < iMax; i++)
                {
                    var data = (Dictionary<string, object>)Mdata[i];
                    RewardItem r = new RewardItem();
                    // Only types "1" and "2" are stored; any other type is skipped and neither
                    // counted nor added.
                    switch (data["type"].ToString())
                    {
                        case "1":
                            r.type = "1";
                            r.id = data["id"].ToString();
                            r.title = data["title"].ToString();
                            r.award = data["award"].ToString();
                            var content = (Dictionary<string, object>)data["content"];
                            r.content.nick = content["nick"].ToString();
                            r.content.head = content["head"].ToString();
                            r.content.topScore = content["topScore"].ToString();
                            r.content.availableNode = content["availableNode"].ToString();
                            var awardContent = (Dictionary<string, object>)data["awardContent"];
							// Only keys 1001 and 2001 are copied; finding key 2001 also sets
							// Profile.Instance.HasRamboReward.
							if (awardContent.ContainsKey("1001"))
								r.awardContent.Add("1001", awardContent["1001"].ToString());
							if (awardContent.ContainsKey("2001"))
							{
								Profile.Instance.HasRamboReward = true;
								r.awardContent.Add("2001", awardContent["2001"].ToString());
							}
                            // On the first list an entry counts as new only when award is "1"; for
                            // example awards "1", "0", "1" give NewDataCount 2.
                            if (isStart)
                            {
                                if (r.award == "1")
                                {
                                    NewDataCount++;
                                }
                            }
                            else
                            {
                                // On later lists an id already held has all its copies removed and
                                // is re-added below without counting, while an unseen id counts
                                // whatever its award. For example, holding ids 1 and 2, a list
                                // with 2 and 5 gives a count of 1 and leaves 1, 2, 5. Held items
                                // missing from the new list are kept.
                                List<RewardItem> tempdata = rewardItemData.Select(o => o).Where(o => o.id == r.id).ToList();
                                if (tempdata.Count > 0)
                                {
                                    foreach (RewardItem reward in tempdata)
                                    {
                                        rewardItemData.Remove(reward);
                                    }
                                }
                                else
                                {
                                    NewDataCount++; ;
                                }
                            }
                            // Added at the end, so an entry that replaced an older copy moves to
                            // the end of rewardItemData.
                            rewardItemData.Add(r);
                            break;
                        // Same steps as type 1 but without awardContent, so a type-2 item's
                        // awardContent stays empty.
                        case "2":
                            r.type = "2";
                            r.id = data["id"].ToString();
                            r.title = data["title"].ToString();
                            r.award = data["award"].ToString();
                            content = (Dictionary<string, object>)data["content"];
                            r.content.nick = content["nick"].ToString();
                            r.content.head = content["head"].ToString();
                            r.content.topScore = content["topScore"].ToString();
                            r.content.availableNode = content["availableNode"].ToString();
                            if (isStart)
                            {
                                if (r.award == "1")
                                {
                                    NewDataCount++;
                                }
                            }
                            else
                            {
                                List<RewardItem> tempdata = rewardItemData.Select(o => o).Where(o => o.id == r.id).ToList();
                                if (tempdata.Count > 0)
                                {
                                    foreach (RewardItem reward in tempdata)
                                    {
                                        rewardItemData.Remove(reward);
                                    }
                                }
                                else
                                {
                                    NewDataCount++; ;
                                }
                            }
                            rewardItemData.Add(r);
                            break;
                        default:
                            break;
                    }


                }
                // Cleared only after the loop, so every entry of the first list uses the
                // first-list rule.
                isStart = false;
                if (RewardDatachange != null)
                {
                    RewardDatachange();
                }

            }
        }
		else
		{
			Globals.DebugError("==========网络异常==========");
		}

	}

    /// <summary>
    /// Returns at once unless FacebookManager.GetRewardNum() is at least 2.
    /// </summary>
    public void GetNetworkResult()
    {
        if (FacebookManager.GetRewardNum() < 2)
            return;
        GenericNetworkManager.NetworkResult nr = new GenericNetworkManager.NetworkResult();
        int num = 0;
        string name = string.Empty;
        // name becomes the key of the second InviteState entry, in enumeration order, whose value
        // is at least 2; for values 3, 1, 2 that is the third key. It stays empty when fewer than
        // two entries qualify.
        foreach (var item in FacebookManager.InviteState)
        {
            if (item.Value >= 2)
            {
                num++;
                if (num == 2)
                {
                    name = item.Key;
                }
            }
        }

        // The replaced text is written back to str, so later calls start from the already filled
        // text.
        str = str.Replace("&%Name&", name).ToString();
        // If the Rambo gun is already bought, the award marker becomes "0" and the method returns
        // without processing anything. Otherwise it becomes "1" and HasRamboReward is set.
        if (GunViewController.Instance.GetGunByID(GunID.Rambo).IsBought)
        {
            str = str.Replace("&%Num&", "0").ToString();
            return;
        }
        else
        {
            str = str.Replace("&%Num&", "1").ToString();
            Profile.Instance.HasRamboReward = true;
        }
        // Parsed with MiniJSON and marked with resultCode 0, so CallBackMessage handles it exactly
        // like a successful server reply.
        nr.jsonString = str;
        nr.jsonData = Json.Deserialize<Dictionary<string, object>>(nr.jsonString);
        nr.resultCode = 0;
        CallBackMessage(nr);
    }

    /// <summary>
    /// Every field is kept as the string form of the JSON value, so award is compared with "1" as
    /// text.
    /// </summary>
    public class RewardItem
    {
        public string id;
        public string title;
        public string type;//领取奖品的条件
        public string award;//是否中奖
        public Content content = new Content();
        public Dictionary<string, string> awardContent = new Dictionary<string,string>();//领取奖品的类型
    }

    public class Content
    {
        public string nick;//昵称
        public string head;//头像
        public string topScore;//高分
        public string availableNode;//通过关卡数
    }

    public class AwardContent
    {
        public string type;//类型 1、金币 2、武器
        public string value;//数量
    }
}
