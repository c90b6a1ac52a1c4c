/*
 * Runs custom actions named by a string id, comparing it with ToDescription() of the ActionType
 * values and reading options from a string dictionary by ActionParams keys. Actions arrive as JSON
 * through HandleAction or as objects through PrepareAction; both go to StartAction, which logs in,
 * opens the rating page or a URL, starts real-money or in-game purchases, and grants rewards
 * parsed from JSON. Purchase actions first add a key/reward record to a list that is saved as JSON
 * in CustomPlayerPrefs after every change and removed again through RemoveRecivedReward. A
 * per-item default reward table is built lazily from the shop's in-app items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Newtonsoft.Json;
using System.ComponentModel;

public class SwrveActionManager : SingletonMonoBehaviour<SwrveActionManager> 
{   
	/// <summary>
	/// An incoming action id must equal ToDescription() of one of these values; StartAction does
	/// nothing for any other id.
	/// </summary>
	public enum ActionType:int
	{
		[Description("login")]
		login,	
		[Description("rate.me")]
		rateme,	
		[Description("buy.real")]
		buyreal,	
		[Description("buy.ingame")]
		buyingame,	
		[Description("open.url")]
		openurl,	
	}
	/// <summary>
	/// Keys looked up in SwrveCustomAction.ActionParams, compared through ToDescription().
	/// </summary>
	public enum ActionParams:int
	{
		[Description("network")]
		network,	
		[Description("reward")]
		reward,	
		[Description("store.key")]
		storekey,
		[Description("ingame.item")]
		ingameitem,
		[Description("booster")]
		booster,
		[Description("currency")]
		currency,
		[Description("price")]
		price,
		[Description("label")]
		label,
		[Description("url")]
		url,
		[Description("generic.ingame.item")]
		genericingameitem,
	}

	public enum LabelFonts:int
	{
		[Description("Bebas")]
		Bebas,	
		[Description("ClearSans")]
		ClearSans,	
	}
	[Serializable]
	public class PriceLabelParams
	{
		public string FullText { get; set;}
		public LabelFonts FontName;
		public int Size;
		public int PosX;
		public int PosY;
		public float R;
		public float G;
		public float B;
	}
	
	public enum ActionParamsValues:int
	{
		[Description("facebook")]
		facebook,
	}


	private const char COMPLEX_ACTION_KEY = '?';
	private const char PARAM_KEY = '&';
	private const char PARAM_SEPARATOR = '=';

	/// <summary>
	/// Prefs key holding the JSON of the purchases list.
	/// </summary>
	private static string PURCHASES_PREFS_KEY = "ActionPurchasesKey";
	public static string RATE_ME_EVENT = "RateMeEvent";
	public static string FB_LOGIN_EVENT = "FBLoginEvent";

	private List<RewardRecord> purchases = new List<RewardRecord>();
	/// <summary>
	/// Each read reloads the list from prefs and replaces the in-memory one; an empty stored string
	/// keeps the current list.
	/// </summary>
	public List<RewardRecord> Purchases {
		get{
			string purchasesJson = CustomPlayerPrefs.GetString(PURCHASES_PREFS_KEY);
			if ( ! purchasesJson.Equals(String.Empty) )
			{
				purchases = JsonConvert.DeserializeObject<List<RewardRecord>>(purchasesJson);
			}
			return purchases;
		}
	}

	private Dictionary<string, string> defaultRewards;
	/// <summary>
	/// Created on first use; every read then adds shop item ids not yet present with their
	/// DiscountReward and leaves existing entries untouched.
	/// </summary>
	public Dictionary<string,string> DefaultRewards{
		get{
			if(defaultRewards == null)
			{
				defaultRewards = new Dictionary<string, string>();
			}
			foreach (var shopItem in ShopManager.Instance.AvailibleInApps)
			{
				if(!defaultRewards.ContainsKey(shopItem.ShopItemID))
				{
					defaultRewards.Add(shopItem.ShopItemID, shopItem.DiscountReward);
				}

			}
			return defaultRewards;
		}
	}
	/// <summary>
	/// Reading DefaultRewards first fills in the shop entries, so an override set here stays in
	/// place: later reads only add missing keys and never restore the shop value.
	/// </summary>
	public void UpdateRweards(string sKey, string sReward)
	{
		var defaultRewards = DefaultRewards;
		if(defaultRewards.ContainsKey(sKey))
		{
			defaultRewards[sKey] = sReward;
		}
		else
		{
			defaultRewards.Add(sKey,sReward);
		}
	}	

	/// <summary>
	/// A null deserialization result is ignored.
	/// </summary>
	private void HandleAction( string actionJSON )
	{
		SwrveCustomAction action = MiniJSON.Json.Deserialize<SwrveCustomAction>( actionJSON );
		if(action != null)
		{
			StartAction(action);
		}
	}	
	
	/// <summary>
	/// Expects a JSON array of action id strings and plays one voice line per id.
	/// </summary>
	private void MessageWillBeShown(string actionIds)
	{
		var records = MiniJSON.Json.Deserialize<List<string>>( actionIds );
		foreach ( var record in records )
		{
			PlaySpeechEventForAction(record);
		}
	}


	public static void RateAppAction()
	{
		DlogManager.dlogPauseInfo = false;
		RateMeManager.Instance.IsReviewWrited = true;
		DlogManager.dlogPauseInfo = false;
		Application.OpenURL("https://community.example/fan-page");
	}

	public void PrepareAction( SwrveCustomAction action )
	{
		StartAction(action);
	}

	/// <summary>
	/// Matches by key, not by reference; when no record matches, Find returns null and Remove
	/// changes nothing, but the list is still saved.
	/// </summary>
	public void RemoveRecivedReward(RewardRecord record)
	{
		purchases.Remove(purchases.Find(x => x.key == record.key));
		SaveCurrentPurchases();
	}

	private void FacebookLoginAction()
	{
		FacebookManager.Login(false);
	}
	
	private void StartAction(SwrveCustomAction action)
	{
		if (action.ActionId.Equals(ActionType.login.ToDescription()))
		{
			// Parameters are handled one by one; network=facebook starts the login and a reward
			// entry is granted at once.
			foreach(var param in action.ActionParams)
			{	
				if (param.Key.Equals(ActionParams.network.ToDescription()))
				{
					if(param.Value.Equals(ActionParamsValues.facebook.ToDescription()))
					{
						FacebookLoginAction();
					}
				}else if(param.Key.Equals(ActionParams.reward.ToDescription()))
				{
					GetReward(param.Value);
				}
				
			}
		}
		else if (action.ActionId.Equals(ActionType.rateme.ToDescription()))
		{
			RateAppAction();
			foreach(var param in action.ActionParams)
			{
				if (param.Key.Equals(ActionParams.reward.ToDescription()))
				{
					GetReward(param.Value);
				}
			}
			
		}
		else if (action.ActionId.Equals(ActionType.buyreal.ToDescription()))
		{
			// Needs a storekey equal to an in-app ShopItemID plus a reward; the record is stored
			// under that id before the purchase is tried, even when CanBuy is false.
			if(action.ActionParams.ContainsKey(ActionParams.storekey.ToDescription()))
			{
				var item = ShopManager.Instance.AvailibleInApps.Find(x => x.ShopItemID == action.ActionParams[ActionParams.storekey.ToDescription()] );
				if(item != null && action.ActionParams.ContainsKey(ActionParams.reward.ToDescription()))
				{
					GenerateRewardRecord(item.ShopItemID, action.ActionParams[ActionParams.reward.ToDescription()]);
					Debug.LogError("StartAction item.name"+ item.PurchaseID);
					if(item.CanBuy)
					{
						Debug.LogError("StartAction item.name 2");
						ShopManager.Instance.PurchaseProduct(item, 1, action.ActionParams[ActionParams.reward.ToDescription()] );
					}
					
				}
			}
		}
		else if (action.ActionId.Equals(ActionType.buyingame.ToDescription()))
		{
			// All three keys are required, the reward record is optional and is saved before
			// parsing, so it persists even if Enum.Parse rejects the currency name or int.Parse
			// rejects the price (e.g. "250" becomes 250).
			if(action.ActionParams.ContainsKey(ActionParams.ingameitem.ToDescription()) &&  action.ActionParams.ContainsKey(ActionParams.currency.ToDescription()) && action.ActionParams.ContainsKey(ActionParams.price.ToDescription()))
			{
				
					var shopItem = ShopManager.Instance.GenericIngameShopItem;
				if(action.ActionParams.ContainsKey(ActionParams.reward.ToDescription()))
					GenerateRewardRecord(shopItem.ShopItemID, action.ActionParams[ActionParams.reward.ToDescription()]);
					var currency = (InGameCurrencyType) Enum.Parse(typeof(InGameCurrencyType), action.ActionParams[ActionParams.currency.ToDescription()]) ;
					var price = int.Parse(action.ActionParams[ActionParams.price.ToDescription()]);
					shopItem.UpdatePriceAmount(new PriceAmount(price,currency));
					shopItem.TryBuy();
				
			}
		}
		else if (action.ActionId.Equals(ActionType.openurl.ToDescription()))
		{
			if(action.ActionParams.ContainsKey(ActionParams.url.ToDescription()))
			{
				DlogManager.dlogPauseInfo = false;
				Application.OpenURL(action.ActionParams[ActionParams.url.ToDescription()]);
				// The reward is granted right after the URL is opened.
				if(action.ActionParams.ContainsKey(ActionParams.reward.ToDescription()))
				{
					GetReward(action.ActionParams[ActionParams.reward.ToDescription()]);
				}
			}
		}
	}

	private void GetReward(string rewarParam)
	{
		// The reward parameter is a JSON object for SwrveReward; a null result skips granting.
		var reward = JsonConvert.DeserializeObject<SwrveReward>(rewarParam);
		if(reward != null)
		{
			reward.GetReward();
		}
	}

	private void GenerateRewardRecord(string key, string value)
	{
		var record = new RewardRecord();
		record.key  = key;
		record.value  = value;
		// Appended and the whole list persisted at once, so prefs hold it before any purchase
		// starts.
		purchases.Add(record);
		SaveCurrentPurchases();
	}

	private void SaveCurrentPurchases()
	{
		string json = JsonConvert.SerializeObject(purchases);
		CustomPlayerPrefs.SetString(PURCHASES_PREFS_KEY, json, true);
	}

	/// <summary>
	/// Only buyreal and rateme map to voice files; other ids are logged and Play still gets an
	/// empty name.
	/// </summary>
	private void PlaySpeechEventForAction(string action)
	{
		string sVoiceFile = string.Empty;
		if (action.Equals(ActionType.buyreal.ToDescription()))
		{
			sVoiceFile = "limited-offer";
		}
		else if(action.Equals(ActionType.rateme.ToDescription()))
		{
			sVoiceFile = "rate-me-screen-open";
		}
		else
		{
			CustomDebug.Log("PlaySpeechEventForAction:"+ action, DebugGroup.All);
		}
		VoiceoverManager.Instance.Play(sVoiceFile, false);
	}
}

/// <summary>
/// The key is a shop item id and the value is the raw reward JSON string from the action.
/// </summary>
public class RewardRecord
{
	public string key;
	public string value;
}

/// <summary>
/// ActionParams starts empty; the two-argument constructor stores the given dictionary itself.
/// </summary>
public class SwrveCustomAction
{
	public string ActionId;
	public Dictionary<string,string> ActionParams = new Dictionary<string,string>();

	public SwrveCustomAction()
	{
	}

	public SwrveCustomAction(string id, Dictionary<string, string> aParams)
	{
		ActionId = id;
		ActionParams = aParams;
	}
}
