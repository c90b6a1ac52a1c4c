/*
 * Holds one device's saved game progress as a server object. Two dictionaries are kept as JSON
 * strings, and PrefZoneKeys and PrefNodesScores convert them with Newtonsoft.Json on every get and
 * set. Because of this, a dictionary returned by a getter is a newly built object, and edits to it
 * are kept only after it is assigned back. PrefOutfit views the int Outfit as a GunID.
 */
using System.Collections.Generic;
using LitJson;
using Newtonsoft.Json;

public class LLParseUserPrefs : LLParseObject
{
    public int Coins;
    public int TopScore;
    public int GlobalScore;
    public int Gems;
    public int CurrentNode;
    public int CurrentZone;
    public int MaxNode;
    public int MaxZone;
    public string ZoneKeys;//现在是Dictionary<int,int>
    public string NodesScores;//也是Dictionary<int,int>
    public int Outfit;
    public List<string> Missions = new List<string>();
    public List<string> Achievements = new List<string>();
    public List<string> Guns = new List<string>();
    public List<Dictionary<string, int>> Boosters = new List<Dictionary<string, int>>();
    public List<Dictionary<string, int>> Abilities = new List<Dictionary<string, int>>();
    public float Energy = -1;
    public bool DoubleCoins;
    public bool FirstFlowChunksCompleted;
    public string CollectedRewards;
    public bool IsStartBonusesAlreadyGiven;
    public string DeviceID;

    public Dictionary<int, int> PrefZoneKeys
    {
        get
        {
            // A null or empty string gives null; for example the text {"1":3} gives a dictionary
            // mapping key 1 to 3.
            string json = ZoneKeys;
            if (!string.IsNullOrEmpty(json))
            {
                return JsonConvert.DeserializeObject<Dictionary<int, int>>(json);
            }
            else
                return null;
        }
        set
        {
            // Assigning null stores the text null, which the getter turns back into null.
            string json = JsonConvert.SerializeObject(value);
            ZoneKeys = json;
        }
    }

    public Dictionary<int, int> PrefNodesScores
    {
        get
        {
            string json = NodesScores;
            if (!string.IsNullOrEmpty(json))
            {
                return JsonConvert.DeserializeObject<Dictionary<int, int>>(json);
            }
            else
                return null;
        }
        set
        {
            string json = JsonConvert.SerializeObject(value);
            NodesScores = json;
        }
    }

    /// <summary>
    /// The casts do no range check, so any int round-trips even if GunID names no such value.
    /// </summary>
    public GunID PrefOutfit
    {
        get{ return (GunID)Outfit; }
        set{ Outfit = (int)value; }
    }
}
