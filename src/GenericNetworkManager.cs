using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Posts a request's form to the game server through WWW and hands the answer, read by MiniJSON into
/// Dictionary&lt;string, object&gt; and object[], to the request's callback.
/// </summary>
public class GenericNetworkManager : SingletonMonoBehaviour<GenericNetworkManager>
{
	public class NetworkRequest
	{
		public string url;
		public Dictionary<string, string> WWWformData = new Dictionary<string, string>();
		public bool printResult;
		public Action<NetworkResult> callback;
	}

	/// <summary>
	/// resultCode 0: the server answered with a JSON object; 1: the request failed; 2: the answer was no JSON object.
	/// </summary>
	public class NetworkResult
	{
		public int resultCode;
		public string error;
		public string jsonString;
		public Dictionary<string, object> jsonData;
	}

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}

	public void GenericAPICall(NetworkRequest request, Action<NetworkResult> callback = null)
	{
		if (callback != null)
		{
			request.callback = callback;
		}
		StartCoroutine(SendRequest(request));
	}

	private IEnumerator SendRequest(NetworkRequest request)
	{
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> field in request.WWWformData)
		{
			form.AddField(field.Key, field.Value ?? string.Empty);
		}
		WWW www = new WWW(request.url, form);
		yield return www;

		NetworkResult result = new NetworkResult();
		if (!string.IsNullOrEmpty(www.error))
		{
			result.resultCode = 1;
			result.error = www.error;
		}
		else
		{
			result.jsonString = www.text;
			try
			{
				result.jsonData = Json.Deserialize<object>(www.text) as Dictionary<string, object>;
			}
			catch (JsonException ex)
			{
				result.error = ex.Message;
			}
			result.resultCode = result.jsonData != null ? 0 : 2;
		}

		if (request.printResult)
		{
			Debug.Log(request.url + " : " + (result.jsonString ?? result.error));
		}
		if (request.callback != null)
		{
			request.callback(result);
		}
	}
}
