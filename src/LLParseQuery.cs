/*
 * Builds a query description as nested dictionaries. A constructor sets "Type" and either a class
 * name or a list of sub-query dictionaries. Each Where/Set/Select call then appends one constraint
 * dictionary to a "Requests" list that is created on first use. FindAll gives each query one
 * helper GameObject under the LLParseManager instance and counts outstanding requests on it.
 * OnRequestComplete deserializes a JSON result and hands it to the delegate stored by the latest
 * FindAll, which runs the caller's callback and then releases the helper object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using MiniJSON;
using UnityEngine;

public class LLParseQuery
{
    /// <summary>
    /// Holds the whole query; constraints sit under "Requests" as a list, kept in the order the
    /// methods were called.
    /// </summary>
    public Dictionary<string, object> requestData = new Dictionary<string, object>();
    protected GameObject parseGameObject;
    protected LLParseCallbackDelegate externalRequestDelegate;

    //方法重载-initialize
    public LLParseQuery(string className)
    {
        requestData.Add("Type", "WithClassName");
        requestData.Add("ClassName", className);
    }

    /// <summary>
    /// Keeps the sub-queries' own requestData dictionaries by reference, so constraints added to a
    /// sub-query afterwards still show up in this OR query.
    /// </summary>
    public LLParseQuery(List<LLParseQuery> orQueries)
    {
        requestData.Add("Type", "OrQueries");
        var requests = new List<Dictionary<string, object>>();
        foreach (var query in orQueries)
        {
            requests.Add(query.requestData);
        }
        requestData.Add("Queries", requests);
    }

    /// <summary>
    /// Adds the list on first access, so a query with no constraints has no "Requests" key at all.
    /// </summary>
    protected List<Dictionary<string, object>> RequestsList
    {
        get
        {
            if (!requestData.ContainsKey("Requests"))
            {
                requestData.Add("Requests", new List<Dictionary<string, object>>());
            }
            return requestData["Requests"] as List<Dictionary<string, object>>;
        }
    }

    /// <summary>
    /// Creates the helper object once and reuses it for every FindAll. Its random suffix, as in
    /// "LLParseQuery(4821)", becomes the GameObjectId of the request.
    /// </summary>
    protected GameObject ParseGameObject()
    {
        if (parseGameObject == null)
        {
            parseGameObject = new GameObject();
            parseGameObject.AddComponent<LLParseQueryComponent>();
            parseGameObject.GetComponent<LLParseQueryComponent>().ParseQuery = this;
            parseGameObject.name = GetType().ToString() + "(" + UnityEngine.Random.Range(0, 10000000) + ")";
            parseGameObject.transform.parent = LLParseManager.Instance.gameObject.transform;
        }

        return parseGameObject;
    }

    /// <summary>
    /// Reference-counts FindAll calls: with two outstanding requests, the first completion drops
    /// the count to 1 and keeps the object; the second drops it to 0 and destroys it.
    /// </summary>
    protected void DestroyGameObject(GameObject gameObject)
    {
        gameObject.GetComponent<LLParseQueryComponent>().RequestCount--;
        if (gameObject.GetComponent<LLParseQueryComponent>().RequestCount <= 0)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    public void SetLimit(int limit)
    {
        var limitRequest = new Dictionary<string, object>
		{
			{ "RequestType", "limit" },
			{ "Value", limit },
		};
        RequestsList.Add(limitRequest);
    }

    public void SelectKeys(List<string> values)
    {
        var keysRequest = new Dictionary<string, object>
		{
			{ "RequestType", "selectKeys" },
			{ "Values", values },
		};
        RequestsList.Add(keysRequest);
    }

    public void WhereContainedIn(string key, IEnumerable<string> values)
    {
        var containedIn = new Dictionary<string, object>
		{
			{ "Key", key },
			{ "RequestType", "containedIn" },
			{ "Values", values }
		};
        RequestsList.Add(containedIn);
    }

    public void WhereContainsString(string key, string value)
    {
        var containsString = new Dictionary<string, object>
		{
			{ "Key", key },
			{ "RequestType", "containsString" },
			{ "Value", value },
		};
        RequestsList.Add(containsString);
    }

    public void WhereKeyExists(string key)
    {
        var keyExists = new Dictionary<string, object>
		{
			{ "Key", key },
			{ "RequestType", "keyExists" }
		};
        RequestsList.Add(keyExists);
    }

    public void WhereKeyGreaterThan(string key, int value)
    {
        var greaterThan = new Dictionary<string, object>
		{
			{ "Key", key },
			{ "RequestType", "greaterThan" },
			{ "Value", value }
		};
        RequestsList.Add(greaterThan);
    }

    public void WhereKeyLessThan(string key, int value)
    {
        var lessThan = new Dictionary<string, object>
		{
			{ "Key", key },
			{ "RequestType", "lessThan" },
			{ "Value", value }
		};
        RequestsList.Add(lessThan);
    }

    public void FindAll(LLParseCallbackDelegate callback = null)
    {
        // Incremented here so that the decrement in DestroyGameObject balances this call.
        ParseGameObject().GetComponent<LLParseQueryComponent>().RequestCount++;
        // Replaces any earlier delegate, so with overlapping FindAll calls every completion runs
        // the latest callback.
        externalRequestDelegate = delegate (LLParseCallbackResult result)
        {
            if (callback != null)
            {
                callback(result);
            }
            // Runs even when callback is null, so the helper object is still released.
            DestroyGameObject(parseGameObject);
        };

        var request = new Dictionary<string, string>
		{
			{ "GameObjectId", parseGameObject.name },
			{ "MethodName", "OnRequestComplete" }
		};
    }

	//获取请求结果,恢复查询的结果信息
    public void OnRequestComplete(string resultJSON)
    {
        // Requires a prior FindAll; before one, externalRequestDelegate is null and this call
        // throws.
        externalRequestDelegate(Json.Deserialize<LLParseCallbackResult>(resultJSON));
    }
}
