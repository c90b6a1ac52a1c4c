/*
 * Models server-side records and runs their fetch, fetch-all, save and delete requests through a
 * helper Unity GameObject. Each request creates that GameObject if it does not exist yet, with an
 * LLParseObjectComponent pointing back at this object. It then raises the component's request
 * counter and stores a wrapper around the caller's callback in that operation's delegate field.
 * The request dictionary names the GameObject and an On...Complete method so a reply can be routed
 * to the component, which forwards the JSON to the matching method here. That method deserializes
 * the JSON and invokes the wrapper, which runs the caller's callback and then DestroyGameObject.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// 可被服务器解析的Object 对象（LLBoom）
/// </summary>
using MiniJSON;
using UnityEngine;

/// <summary>
/// Holds the status code and message read from a server reply; LLparseMessageManager fills it from
/// the parsed JSON and treats code 200 as success.
/// </summary>
public class ResultType
{
    public int code;
    public string msg;
}

public class LLParseObject
{
    /// <summary>
    /// The constructor sets this to a fresh GUID string, so every new object has an id before any
    /// request; FetchAll sends it with ObjectClassName to identify each record.
    /// </summary>
    public string ObjectId;
    public string ObjectClassName;
    public DateTime ObjectCreatedAt;
    public DateTime ObjectUpdatedAt;
    public bool HasBeenFetched;
    protected GameObject parseGameObject;
    /// <summary>
    /// Each of these four fields holds only the wrapper of the latest request of its kind, so
    /// starting a second request of the same kind replaces the earlier callback; the matching
    /// On...Complete method invokes it.
    /// </summary>
    private LLParseCallbackDelegate externalFetchDelegate;
    private LLParseCallbackDelegate externalFetchAllDelegate;
    private LLParseCallbackDelegate externalSaveDelegate;
    private LLParseCallbackDelegate externalDeleteDelegate;

    public bool IsParseObjectClass = true;

    public LLParseObject()
    {
        ObjectId = Guid.NewGuid().ToString();


    }

    /// <summary>
    /// The 'T' and 'Z' are literal text, so formatting with this string does not convert a DateTime
    /// to UTC by itself.
    /// </summary>
    public static readonly string dateFormatString = "yyyy-MM-dd'T'HH:mm:ss'Z'";

    /// <summary>
    /// The name joins the type name with a new GUID, making it unique so a reply addressed by name
    /// reaches only this object's component; the helper is parented under the LLParseManager
    /// singleton's GameObject.
    /// </summary>
    protected GameObject ParseGameObject()
    {
        if (parseGameObject == null)
        {
            parseGameObject = new GameObject();
            parseGameObject.AddComponent<LLParseObjectComponent>();
            parseGameObject.GetComponent<LLParseObjectComponent>().ParseObject = this;
            parseGameObject.name = GetType().ToString() + "(" + Guid.NewGuid().ToString() + ")";
            parseGameObject.transform.parent = LLParseManager.Instance.gameObject.transform;
        }

        return parseGameObject;
    }

    /// <summary>
    /// Balances the increment made when a request started. For example, with two pending requests
    /// the first reply drops the count to 1 and keeps the helper, and the second drops it to 0,
    /// destroying it and clearing the field so the next request builds a new one. The helper must
    /// exist when this runs.
    /// </summary>
    protected void DestroyGameObject()
    {
        parseGameObject.GetComponent<LLParseObjectComponent>().RequestCount--;
        if (parseGameObject.GetComponent<LLParseObjectComponent>().RequestCount <= 0)
        {
            UnityEngine.Object.Destroy(parseGameObject);
            parseGameObject = null;
        }
    }

    public static void FetchAllInBackground(List<LLParseObject> objects, LLParseCallbackDelegate callback = null)
    {
        LLParseObject ParseObject = null;
        ParseObject = new LLParseObject();
    }

	//还查看对象数据 发送时
    public void FetchAll(List<LLParseObject> objects, LLParseCallbackDelegate callback = null)
    {
        // Calling ParseGameObject here guarantees the helper exists before the request dictionary
        // below reads parseGameObject.name.
        ParseGameObject().GetComponent<LLParseObjectComponent>().RequestCount++;
        externalFetchAllDelegate = delegate (LLParseCallbackResult result)
        {
            if (callback != null)
            {
                // 如果提供 回调函数 就调用 回调函数 
                callback(result);
            }
            DestroyGameObject();
        };

        // Each entry carries only the id and class name of one object; an empty input list yields
        // an empty list.
        List<Dictionary<string, string>> objectsToFetch = new List<Dictionary<string, string>>();
        foreach (var obj in objects)
        {
            objectsToFetch.Add(new Dictionary<string, string> { { "ObjectId", obj.ObjectId }, { "ObjectClassName", obj.ObjectClassName } });
        }

        // GameObjectId and MethodName together say where the reply belongs: the OnFetchAllComplete
        // handler on this object's helper.
        Dictionary<string, string> request = new Dictionary<string, string>
		{
			{ "GameObjectId", parseGameObject.name },
			{ "MethodName", "OnFetchAllComplete"}
		};
    }
	//还查看对象数据 发送时
    public void FetchAsync(LLParseCallbackDelegate callback = null)
    {
        ParseGameObject().GetComponent<LLParseObjectComponent>().RequestCount++;

        externalFetchDelegate = delegate (LLParseCallbackResult result)
        {
            if (callback != null)
            {
                callback(result);
            }
            DestroyGameObject();
        };

        Dictionary<string, string> request = new Dictionary<string, string>
		{
			{ "GameObjectId", parseGameObject.name },
			{ "MethodName", "OnFetchComplete" },
		};
    }

	//不查看对象数据 发动时
    public void SaveAsync(LLParseCallbackDelegate callback = null)
    {
        ParseGameObject().GetComponent<LLParseObjectComponent>().RequestCount++;

        externalSaveDelegate = delegate (LLParseCallbackResult result)
        {
            if (callback != null)
            {
                callback(result);
            }
            DestroyGameObject();
        };

        Dictionary<string, string> request = new Dictionary<string, string>
		{
			{ "GameObjectId", parseGameObject.name },
			{ "MethodName", "OnSaveComplete" }
		};
    }

    public void DeleteAsync(LLParseCallbackDelegate callback = null)
    {
        ParseGameObject().GetComponent<LLParseObjectComponent>().RequestCount++;

        externalDeleteDelegate = delegate (LLParseCallbackResult result)
        {
            if (callback != null)
            {
                callback(result);
            }
            DestroyGameObject();
        };

        Dictionary<string, string> request = new Dictionary<string, string>
		{
			{ "GameObjectId", parseGameObject.name },
			{ "MethodName", "OnDeleteComplete" }
		};
    }

    /// <summary>
    /// The reply is parsed with MiniJSON into LLParseCallbackResult and handed to the wrapper that
    /// FetchAsync stored, so FetchAsync must have run first.
    /// </summary>
    public void OnFetchComplete(string resultJSON)
    {
        externalFetchDelegate(Json.Deserialize<LLParseCallbackResult>(resultJSON));
    }
	//还查看对象数据 回传时调用
    public void OnFetchAllComplete(string resultJSON)
    {
        externalFetchAllDelegate(Json.Deserialize<LLParseCallbackResult>(resultJSON));
    }
    public void OnSaveComplete(string resultJSON)
    {
        externalSaveDelegate(Json.Deserialize<LLParseCallbackResult>(resultJSON));
    }
    public void OnDeleteComplete(string resultJSON)
    {
        externalDeleteDelegate(Json.Deserialize<LLParseCallbackResult>(resultJSON));
    }
}
