/*
 * Represents a player account with profile fields and a list of per-device preference records.
 * FetchAsyncUserPrefs refreshes those records through the inherited FetchAll and replaces each
 * list entry whose ObjectId matches a returned record. It also sets the flag that
 * IsUserPrefsHasBeenFetched reports. The lookup helpers then return either the last record or the
 * one whose DeviceID matches this device's UUID.
 */
using System;
using System.Collections.Generic;
using LitJson;
using MiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LLParseUser : LLParseObject
{
    public string Name;
    public string username;
    public List<LLParseUserPrefs> Prefs = new List<LLParseUserPrefs>();
    public string GCObjectID;
    public Texture UserIcon;

    private bool isUserPrefsHasBeenFetched;

    public bool IsUserPrefsHasBeenFetched()
    {
        return isUserPrefsHasBeenFetched;
    }

    // 用户信息
    public string gender;
    /// <summary>
    /// Nullable, so an unknown age or birthday is null rather than 0 or DateTime.MinValue.
    /// </summary>
    public int? age;
    public DateTime? birthday;

    /// <summary>
    /// With an empty Prefs list no request is made: the flag is set and the callback runs at once.
    /// Otherwise the callback runs only when the reply has a Result, and each returned record
    /// overwrites the list entry with the same ObjectId. A returned id not in the list gives
    /// FindIndex -1 and the indexer throws. On an error reply the flag stays false, the error is
    /// logged and the callback is not called.
    /// </summary>
    public void FetchAsyncUserPrefs(Action callback = null)
    {
        if (Prefs.Count > 0)
        {
            // Copies into a List<LLParseObject> because FetchAll takes the base type and List<T>
            // is invariant, so a List<LLParseUserPrefs> cannot be passed directly.
            List<LLParseObject> list = new List<LLParseObject>();
            foreach (var item in Prefs)
            {
                list.Add(item);
            }

			//----迭代处理 额外信息----
            FetchAll(list, delegate(LLParseCallbackResult parseCallback)
            {
                // 如果额外信息不为空
                if (parseCallback.Result != null)
                {
                    // flag 额外信息【请求】全部完成
                    isUserPrefsHasBeenFetched = true;
                    // 接收 额外信息
                    List<LLParseUserPrefs> backUserPrefs = Json.Deserialize<List<LLParseUserPrefs>>(parseCallback.Result);
                    // 根据每个 额外信息 的 索引
                    foreach (LLParseUserPrefs tmpUserPrefs in backUserPrefs)
                    {
                        // 记录 额外信息
                        LLParseUserPrefs prefsInfo = tmpUserPrefs;
                        // 添加 额外信息

                        // 更新当前用户额外的信息的，当前存储的位置和回传的数据id一致，回传的是list
                        Prefs[Prefs.FindIndex(
                            // 匹配集合中的信息，获取当前的位置
                            t => t.ObjectId.Equals(prefsInfo.ObjectId))] = prefsInfo;
                    }
                    // 判断 外传 委托 
                    if (callback != null)
                    {
                        // 如果 提供 就调用 该 委托
                        callback();
                    }
                 
                }
                else
                {
                    // 如果没有 额外信息 报错
                    if (parseCallback.Error != null)
                    {
                        // 打印 错误信息
                        CustomDebug.Log("LLParseUser -> FecthAllPrefs with error: " + parseCallback.Error.ErrorDescription, DebugGroup.Social);
                    }
                }
            });

        }
        else
        {
            // 如果 额外信息为空
            // flag 额外信息【请求】全部完成
            isUserPrefsHasBeenFetched = true;
            // 判断 外传 委托 
            if (callback != null) 
            {
                // 如果 提供一个委托 get！ 
                callback();
            }

        }


    }

    /// <summary>
    /// Never returns null: with three records it returns Prefs[2], and with none it returns a new
    /// empty LLParseUserPrefs.
    /// </summary>
    public LLParseUserPrefs LastUserPrefs()
    {
        
        LLParseUserPrefs lastUserPrefs = new LLParseUserPrefs();
        if (Prefs.Count > 0)
        {
            lastUserPrefs = Prefs[Prefs.Count - 1];
        }

        return lastUserPrefs;
    }

	//得到当前设备的 prefs 
    public LLParseUserPrefs UserPrefsForCurrentDevice()
    {
        // Stays null when Prefs is empty or no record's DeviceID equals DeviceInfo.UUID; records
        // with a null DeviceID are skipped and the first match wins.
        LLParseUserPrefs deviceUserPrefs = null;
        if (Prefs.Count > 0)
        {
            string uuid = DeviceInfo.UUID;

            foreach (LLParseUserPrefs tmpUserPrefs in Prefs)
            {
                if (tmpUserPrefs.DeviceID != null && tmpUserPrefs.DeviceID.Equals(uuid))
                {
                    deviceUserPrefs = tmpUserPrefs;
                    break;
                }
            }
        }

        return deviceUserPrefs;
    }

    public bool IsExistUserPrefsForCurrentDevice()
    {
        return (UserPrefsForCurrentDevice() != null);
    }


}
