/*
 * Reads configured game data, such as prices, rewards, chunk orders and rank tables, from named
 * resources through LLResourceManager. Each getter asks for one attribute with DEFAULT_VALUE as
 * the fallback, so a result equal to it means the entry is absent and the caller's default is
 * returned instead. A present value arrives as a string; multi-field entries are split by
 * CSVReader.SplitCsvLine and each field is converted by position. Offer entries are parsed as
 * consecutive triples by OfferRewardsFromString with two helpers that move a shared index forward.
 * None of the methods write to the class's static fields.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

public static class SwrveCustomResourceManager
{
    static Dictionary<string, int> itemNamesToCraftOrder;
    static Dictionary<string, int> recipeKeysToOrder;

    /// <summary>
    /// Sentinel passed as the fallback to every attribute lookup; a stored value that equals it is
    /// treated exactly like a missing one, and GetUnlockContent also uses it to mark entries to
    /// drop or replace.
    /// </summary>
    public static string DEFAULT_VALUE = "*poop*";
    public static string AMMO_PARAMS = ".ammo";
    public static string CHUNKS_CONTAINER_DATA = "chunks.container.data";
    public static string BLOCKER_INTERVAL = "blocker.interval.data";
    public static string BLOCKER_KEY_PREFIX = "interval_number_";
    public static string DAILY_REWARDS_KEY = "daily.rewards.data";
    public static string RANK_DATA_KEY = "rank.data";
    public static string RANK_TIME_DATA = "rank.time.data";
    public static string HIT_KILL_POINTS = "hit.kill.point";
    public static string PRICES_DATA = "prices.data";
    public static string RANK_XP = "rank.xp.data";
    public static string GAME_BALANCE_RES_KEY = "resource.game.balance";
    public static string MISSION_EASIER_AFTER_FAILS = "easierMissionCoof";
    public static string ACHIEVEMENTS_REWARDS = "achievements.rewards.data";
    public static string POWERUP_WEIGHT = "powerup.weight";
    public static string SHOW_SCREEN = "show.screen.data";
    public static string UNLOCK_CONTENT = "unlock.content.data";
    public static string SAVE_ME_RES_KEY = "save.me.data";
    public static string GUN_GENERAL_RES_KEY = "gun.general.resource";
    public static string TUTORIAL_REWARD_KEY = "tutorial.reward";
    public static string GAME_CONFIG_RES_KEY = "game.config.resource";
    public static string MISSIONS_KEY = "missions.resource";
    public static string NODE_REWADS_KEY = "node.rewards.resource";
    public static string PERKS_KEY = "perks.resource";
    public static string ENERGY_RES_KEY = "energy.resource";
    public static string BOOSTER_RES_KEY = "booster.resource";
    public static string STORE_DATA_KEY = "store.data";
    public static string PURCHASES_PREMIUM = "purchases.premium";
    public static string PURCHASES_GENERAL = "purchases.general";
    public static string PURCHASES_ENERGY = "purchases.energy";
    public static string COINS_PER_BUX = "coins.per.bux";
    public static string GEMS_PER_BUX = "gems.per.bux";
    public static string ENERGY_PER_BUX = "energy.per.bux";
    public static string SECOND_COINS_ITEM = "second.coins.item";
    public static string SECOND_ENERGY_ITEM = "second.energy.item";
    public static string SECOND_GEMS_ITEM = "second.gems.item";
    public static string DOUBLE_COINS = "double.coins";
    public static string GUN_OUTFIT_PRICE_DATA = "gun.outfit.price.data";
    public static string BEST_VALUE_PURCHASES = "best.value.purchases";
    public static string MOST_POPULAR_PURCHASES = "most.popular.purchases";
    public static string CHUNKS_FIRST_FLOW_DATA = "chunks.firstFlow.data";
    public static string CHUNKS_FIRST_FLOW_ORDER = "chunks.firstFlow.order";
    public static string CHUNKS_ORDER_AFTER_FIRST_FLOW = "chunks.afterFirstFlow.order";
    public static string TEXTS_RES_KEY = "texts.data";
    public static string SAVE_ME_SPAWNER_INTERVALS_DATA = "saveMeSpawnerIntervals.data";
    /// <summary>
    /// Resource name whose attribute EXPLOSIVE_LEVEL_COMPONENT_COEF_MULTIPLIER holds a single float
    /// read by GetExplosiveLevelComponentCoefMultiplier.
    /// </summary>
    public static string EXPLOSIVE_LEVEL_COMPONENT_DATA = "explosiveLevelComponent.data";
    public static string EXPLOSIVE_LEVEL_COMPONENT_COEF_MULTIPLIER = "coefMultiplier";
    public static string GUN_GENERAL_LOW_PERCENT_KEY = "gun.general.low.percent";
    public static string UNLOCK_ZONE_DATA_KEY = "unlock.zone.data";
    public static string BOTS_SCORE_DATA_KEY = "bots.score.data";
    public static string GUNS_ORDER_KEY = "guns.order.key";
    public static string GUN_OFFER_SALE_PERCENT_KEY = "gun.offer.sale.percent";
    public static string GUN_OFFER_SALE_SUPER_PERCENT_KEY = "gun.offer.sale.super.percent";
    public static string START_MONEY_KEY = "start.bonuses.data";
    public static string OFFER_DATA_REWARDS = "offer.data.rewards.resource";
    public static string OFFER_DATA_WEIGHTS = "offer.data.weights.resource";
    public static string OFFER_RESOURCES = "offer.resources";
    public static string GATE_STARS_COUNT_TO_UNLOCK_KEY = "keys.count.";
    public static string ENERGY_REGENERATION_KEY = "energy.regeneration";
    public static string ENERGY_FOR_PLAY_KEY = "energy.for.play";

    /// <summary>
    /// Unlike the other getters, hands defaultValue straight to LLResourceManager with no sentinel
    /// check and no parsing in this method.
    /// </summary>
    public static T GetValue<T>(string resource, string key, T defaultValue)
    {
        return LLResourceManager.GetResourceAttribute(resource, key, defaultValue);
    }

    public static float GetExplosiveLevelComponentCoefMultiplier(float defaultValue)
    {
        string str = LLResourceManager.GetResourceAttribute(EXPLOSIVE_LEVEL_COMPONENT_DATA, EXPLOSIVE_LEVEL_COMPONENT_COEF_MULTIPLIER, SwrveCustomResourceManager.DEFAULT_VALUE);
        if (str.Equals(SwrveCustomResourceManager.DEFAULT_VALUE))
        { return defaultValue; }
        
        float result;
        // float.TryParse uses the invariant culture, so the decimal separator is always a dot.
        // Missing and unparseable values both give defaultValue.
        if (float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
        { return result; }
        
        return defaultValue;
    }
    /// <summary>
    /// Reads only attribute "0" of the save-me interval resource, so an entry of "1.5" gives 1.5f;
    /// any other attribute of that resource is ignored here.
    /// </summary>
    public static float GetTimeIntervalForSaveMeSpawner(float defaultValue)
    {
        string str = LLResourceManager.GetResourceAttribute(SAVE_ME_SPAWNER_INTERVALS_DATA, "0", SwrveCustomResourceManager.DEFAULT_VALUE);
        if (str.Equals(SwrveCustomResourceManager.DEFAULT_VALUE))
        { return defaultValue; } 
        
        float result;
        if (float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
        { return result; }

        return defaultValue;
    }

    /// <summary>
    /// Try to get chunk names form resource file
    /// </summary>
    /// <param name="chunkNames"></param>
    /// <returns></returns>
    public static bool TryToGetFirstFlowChunkNames(out string[] chunkNames)
    {
        // Reads the first-flow order attribute; the fields come back as strings exactly as split,
        // with no trimming or validation here.
        string str = LLResourceManager.GetResourceAttribute(CHUNKS_FIRST_FLOW_DATA, CHUNKS_FIRST_FLOW_ORDER, SwrveCustomResourceManager.DEFAULT_VALUE);
        if (str.Equals(SwrveCustomResourceManager.DEFAULT_VALUE))
        {
            chunkNames = null;
            return false;
        }
        // chunkNames is set on both paths because it is an out parameter: null with false when
        // absent, the split fields with true otherwise.
        chunkNames = SwrveCustomResourceManager.GetStringArrayAfterSplitLine(str);
        return true;
    }

    /// <summary>
    /// Try to get chunk names after first full flow
    /// </summary>
    /// <param name="chunkNames"></param>
    /// <returns></returns>
    public static bool TryToGetChunkNamesAfterFirstFlow(out string[] chunkNames)
    {
        // Same resource as the first-flow order, but the attribute holding the order used after
        // the first flow.
        string str = LLResourceManager.GetResourceAttribute(CHUNKS_FIRST_FLOW_DATA, CHUNKS_ORDER_AFTER_FIRST_FLOW, SwrveCustomResourceManager.DEFAULT_VALUE);
        if (str.Equals(SwrveCustomResourceManager.DEFAULT_VALUE))
        {
            chunkNames = null;
            return false;
        }
        chunkNames = SwrveCustomResourceManager.GetStringArrayAfterSplitLine(str);
        return true;
    }

    /// <summary>
    ///  Try to take probabilities in tne resource file
    /// </summary>
    /// <param name="rank"></param>
    /// <param name="interval"></param>
    /// <param name="probabilitiesData"></param>
    /// <returns></returns>
    public static bool TryToGetProbabilitiesForRank(int rank, int interval, out float[] probabilitiesData)
    {
        // The key joins rank and interval, so rank 3 with interval 2 reads "3r2i".
        // Convert.ChangeType uses the invariant culture and throws on a malformed entry instead of
        // returning false.
        string str = LLResourceManager.GetResourceAttribute(SwrveCustomResourceManager.RANK_DATA_KEY, rank + "r" + interval + "i", SwrveCustomResourceManager.DEFAULT_VALUE);
        if (str.Equals(SwrveCustomResourceManager.DEFAULT_VALUE))
        {
            probabilitiesData = null;
            return false;
        }
        // One float per field, so "0.2,0.3,0.5" gives {0.2f, 0.3f, 0.5f}; the number of values is
        // whatever the entry holds and is not checked here.
        probabilitiesData = SwrveCustomResourceManager.GetArrayAfterSplitLine<float>(str);
        return true;
    }

    /// <summary>
    /// Try to take time duration in a resource file
    /// </summary>
    /// <param name="rank"></param>
    /// <param name="timeData"></param>
    /// <returns></returns>
    public static bool TryToGetRankTimeData(int rank, out float[] timeData)
    {
        // The key is the rank followed by "r", so rank 4 reads "4r"; each field becomes one float
        // as in the probability lookup.
        string str = LLResourceManager.GetResourceAttribute(SwrveCustomResourceManager.RANK_TIME_DATA, rank + "r", SwrveCustomResourceManager.DEFAULT_VALUE);
        if (str.Equals(SwrveCustomResourceManager.DEFAULT_VALUE))
        {
            timeData = null;
            return false;
        }
        timeData = SwrveCustomResourceManager.GetArrayAfterSplitLine<float>(str);
        return true;
    }

    /// <summary>
    /// Picks a single column from a multi-field entry: with "10,25,50" and arrayPosition 1 the
    /// result is 25.
    /// </summary>
    public static int GetHitKillPointsByKey(string key, int defaultPoints, int arrayPosition)
    {
        string str = LLResourceManager.GetResourceAttribute(SwrveCustomResourceManager.HIT_KILL_POINTS, key, SwrveCustomResourceManager.DEFAULT_VALUE);
        if (str.Equals(SwrveCustomResourceManager.DEFAULT_VALUE))
        { return defaultPoints; }
        string[] strArray = CSVReader.SplitCsvLine(str);
        // With three fields, positions 0 to 2 pass; position 3 gives 2 < 3, logs an error and
        // returns defaultPoints.
        if (strArray.Length - 1 < arrayPosition)
        {
            CustomDebug.LogError("Out of range ! Default value returned");
            return defaultPoints;
        }

        // int.Parse throws on a field that is not an integer, and nothing here catches it.
        return int.Parse(strArray[arrayPosition]);
    }

    /// <summary>
    /// gunKey is used as the resource name and ammoParamKey as the attribute inside it, so each gun
    /// has its own resource.
    /// </summary>
    public static List<int> GetAmmoParams(string gunKey, string ammoParamKey, List<int> defaultValues)
    {
        string line = LLResourceManager.GetResourceAttribute(gunKey, ammoParamKey, SwrveCustomResourceManager.DEFAULT_VALUE);
        
        if (line.Equals(SwrveCustomResourceManager.DEFAULT_VALUE)) { return defaultValues; }
        
        // Every field of the entry becomes one int in the returned list; a field that is not an
        // integer makes Convert.ChangeType throw.
        return SwrveCustomResourceManager.GetListAfterSplitLine<int>(line);
    }

    /// <summary>
    /// Takes the second field of the entry as the currency's numeric value, so "150,1" gives
    /// (InGameCurrencyType)1; an entry with fewer than two fields throws when indexing.
    /// </summary>
    public static InGameCurrencyType GetCurrency(string resource, string key, InGameCurrencyType defaultCurrency)
    {
        string str = LLResourceManager.GetResourceAttribute(resource, key, SwrveCustomResourceManager.DEFAULT_VALUE);
        if (str.Equals(SwrveCustomResourceManager.DEFAULT_VALUE))
        { return defaultCurrency; }
        return (InGameCurrencyType) SwrveCustomResourceManager.GetArrayAfterSplitLine<int>(str)[1];
    }

    /// <summary>
    /// Unlike GetCurrency, the whole value is parsed as an enum name; Enum.Parse throws
    /// ArgumentException when it matches no member.
    /// </summary>
    public static InGameCurrencyType GetInGameCurrency(string resource, string key, InGameCurrencyType defaultCurrency)
    {
        string str = LLResourceManager.GetResourceAttribute(resource, key, SwrveCustomResourceManager.DEFAULT_VALUE);
        if (str.Equals(SwrveCustomResourceManager.DEFAULT_VALUE))
        { return defaultCurrency; }
        return (InGameCurrencyType)Enum.Parse(typeof(InGameCurrencyType), str);
    }

    public static int GetCurrencyValueByKey(string resource, string key, int defaultValue)
    {
        string str = LLResourceManager.GetResourceAttribute(resource, key, SwrveCustomResourceManager.DEFAULT_VALUE);
        if (str.Equals(SwrveCustomResourceManager.DEFAULT_VALUE))
        { return defaultValue; }
        // Takes the first field of the same layout GetCurrency reads, so "150,1" gives 150.
        return SwrveCustomResourceManager.GetArrayAfterSplitLine<int>(str)[0];
    }

    public static List<T> GetTList<T>(string resource, string key, List<T> defaultValues)
    {
        string line = LLResourceManager.GetResourceAttribute(resource, key, SwrveCustomResourceManager.DEFAULT_VALUE);
        if (line.Equals(SwrveCustomResourceManager.DEFAULT_VALUE)) { return defaultValues; }

        // Public counterpart of GetListAfterSplitLine: same splitting and per-field conversion,
        // for any resource and key.
        string[] splitedLine = CSVReader.SplitCsvLine(line);

        List<T> list = new List<T>();

        foreach (string str in splitedLine)
        {
            // Convert.ChangeType uses the invariant culture and throws on a field that does not
            // convert to T. Nothing is caught, so the whole call fails.
            list.Add((T)Convert.ChangeType(str, typeof(T), CultureInfo.InvariantCulture));
        }
        
        return list;
    }

    /// <summary>
    /// Reads the whole unlock resource as a dictionary. Entries set to DEFAULT_VALUE take the
    /// caller's value for that key when the caller has a real one and are removed otherwise.
    /// Example: read {a:"x", b:DEFAULT_VALUE, c:DEFAULT_VALUE} with default {b:"y"} gives {a:"x",
    /// b:"y"}.
    /// </summary>
    public static Dictionary<string, string> GetUnlockContent(Dictionary<string, string> defaultValue)
    {
        // read dictionary
        Dictionary<string, string> lockContent = LLResourceManager.GetResourceAsDictionary(SwrveCustomResourceManager.UNLOCK_CONTENT, defaultValue);

        // A null or empty read falls back to the caller's dictionary before any edits are made.
        if (lockContent==null || lockContent.Count==0)
        { return defaultValue; }

        // Removals and replacements are gathered first and applied after the loop, because
        // changing a Dictionary while enumerating it throws InvalidOperationException.
        List<string> keysToDelete = new List<string>();
        Dictionary<string, string> keysWithDefaultValues = new Dictionary<string, string>();
        // if the value == DEFAULT_VALUE - remove it
        foreach (KeyValuePair<string, string> keyValue in lockContent)
        {
            if (keyValue.Value.Equals(SwrveCustomResourceManager.DEFAULT_VALUE))
            {
                // Replacement needs the default to hold the key with a value other than
                // DEFAULT_VALUE; in every other case the entry is dropped.
                if (defaultValue.ContainsKey(keyValue.Key) && lockContent.ContainsKey(keyValue.Key) && !defaultValue[keyValue.Key].Equals( SwrveCustomResourceManager.DEFAULT_VALUE) )
                {
                    if (!keysWithDefaultValues.ContainsKey(keyValue.Key))
                    {
                        keysWithDefaultValues.Add(keyValue.Key, defaultValue[keyValue.Key]);
                    }
                }
                else
                {
                    keysToDelete.Add(keyValue.Key);
                }
            }           
        }

        // remove from the dictionary
        foreach (string keyToDelete in keysToDelete)
        {
            if (lockContent.ContainsKey(keyToDelete))
            {
                lockContent.Remove(keyToDelete);
            }
        }
        // replace with the default values
        foreach (KeyValuePair<string, string> keysWithDefault in keysWithDefaultValues)
        {
            if (lockContent.ContainsKey(keysWithDefault.Key))
            {
                // Remove followed by Add sets the key to the default's value.
                lockContent.Remove(keysWithDefault.Key);
                lockContent.Add(keysWithDefault.Key, keysWithDefault.Value);
                
            }
        }

        // If every entry was dropped, the caller's dictionary is returned rather than an empty
        // one.
        if (lockContent.Count == 0)
        { return defaultValue; }

        return lockContent;
    }

    /// <summary>
    /// Fields are read by position: 0 is the icon name, 1 a DailyRewardType name and 2 the amount.
    /// Fields past the third are ignored, and a short entry leaves the missing members as new
    /// RewardInfo() set them.
    /// </summary>
    public static RewardInfo GetDailyRewardBykey(string key, RewardInfo defaultReward)
    {
        string line = LLResourceManager.GetResourceAttribute(SwrveCustomResourceManager.DAILY_REWARDS_KEY, key, SwrveCustomResourceManager.DEFAULT_VALUE);
        if (line.Equals(SwrveCustomResourceManager.DEFAULT_VALUE)) { return defaultReward; }
        string[] strArray = CSVReader.SplitCsvLine(line);
        RewardInfo rewardInfo = new RewardInfo();
        for (int index = 0; index < strArray.Length; ++index)
        {
            switch (index)
            {
                case 0:
                    rewardInfo.iconName = strArray[index];
                    break;
                case 1:
                    // Enum.Parse throws when the field names no DailyRewardType member, and
                    // int.Parse below throws on a non-integer amount.
                    rewardInfo.type = (DailyRewardType)Enum.Parse(typeof(DailyRewardType), strArray[index]);
                    break;
                case 2:
                    rewardInfo.amount = int.Parse(strArray[index]);
                    break;
            }
        }
        return rewardInfo;
    }

    /// <summary>
    /// The entry must have exactly two fields, currency code first and price second, so "h,25"
    /// gives an in-game price of 25 gems; any other count logs an error and keeps defaultPriceData.
    /// </summary>
    public static PriceData GunPriceDataByKey(string key, PriceData defaultPriceData)
    {
        PriceData priceData = defaultPriceData;
        string line = LLResourceManager.GetResourceAttribute(GUN_OUTFIT_PRICE_DATA, key, DEFAULT_VALUE);
        if (!line.Equals(DEFAULT_VALUE))
        {
            string[] splitedLine = CSVReader.SplitCsvLine(line);
            if (splitedLine.Length == 2)
            {
                // Arguments are swapped relative to the line: field 1 is the price and field 0 the
                // currency. An unknown code makes PriceDataFromStrings return null, and that null
                // is returned rather than the default.
                priceData = PriceDataFromStrings(splitedLine[1], splitedLine[0]);
            }
            else
            {
                CustomDebug.LogError("Potential Error: splitedLines.Length is short");
            }
        }
        return priceData;
    }

    /// <summary>
    /// Returns PriceData using String Currency and the cost
    /// </summary>
    /// <param name="price"> price in string </param>
    /// <param name="currency"> "s"/"h"/"r"  </param>
    /// <returns></returns>
    public static PriceData PriceDataFromStrings(string price, string currency)
    {
        PriceData priceData = null;
        // The match is case-sensitive: "s" maps to Coins, "h" to Gems, and "r" keeps the price
        // string unparsed in a PriceDataReal; anything else logs an error and yields null.
        switch (currency)
        {
            case "s":
                // int.Parse throws here when an in-game price is not an integer.
                priceData = new PriceDataInGame(new PriceTierManager.PriceTier(int.Parse(price), InGameCurrencyType.Coins));
                break;
            case "h":
                priceData = new PriceDataInGame(new PriceTierManager.PriceTier(int.Parse(price), InGameCurrencyType.Gems));
                break;
            case "r":
                priceData = new PriceDataReal(price);
                break;
            default:
                CustomDebug.LogError("Potential Error: currency type is not available");
                break;
        }
        return priceData;
    }

    /// <summary>
    /// Returns additional rewards giving in ach on type
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static List<OfferReward> OfferRewardsByType(string key, List<OfferReward> defaultOfferRewards)
    {
        // The caller's list is returned when the key is absent or the split gives no fields.
        List<OfferReward> additionalRewards = defaultOfferRewards;

        //read from the resource file
        string line = LLResourceManager.GetResourceAttribute(SwrveCustomResourceManager.OFFER_DATA_REWARDS, key, SwrveCustomResourceManager.DEFAULT_VALUE);
        if (!line.Equals(SwrveCustomResourceManager.DEFAULT_VALUE))
        {            
            string[] offerRewardsString = CSVReader.SplitCsvLine(line);
            if (offerRewardsString.Length > 0)
            {
                additionalRewards = OfferRewardsFromString(offerRewardsString);
            }
        }
        return additionalRewards;
    }

    /// <summary>
    /// Reads a flat list of triples: tag, value, public price.
    /// ["coins","500","10","headstart","2","5"] gives a 500-coin currency reward priced 10, then a
    /// headstart booster of 2 priced 5. "ammo" and "energy" become boosters, not currencies.
    /// </summary>
    public static List<OfferReward> OfferRewardsFromString(string[] offerRewardsString)
    {
        List<OfferReward> offerRewards = new List<OfferReward>();
        if (offerRewardsString.Length > 0)
        {
            // The loop has no increment; i moves forward only through the helpers' ref parameter
            // or by jumping to the end.
            for (int i = 0; i < offerRewardsString.Length; )
            {
                OfferReward offerReward = null;
                switch (offerRewardsString[i])
                {
                    case "coins":
                        offerReward = CreateOfferRewardCurrency(offerRewardsString, InGameCurrencyType.Coins, ref i);
                        break;
                    case "gems":
                        offerReward = CreateOfferRewardCurrency(offerRewardsString, InGameCurrencyType.Gems, ref i);
                        break;
                    case "headstart":
                        offerReward = CreateOfferRewardBooster(offerRewardsString, BoosterType.Headstart, ref i);
                        break;
                    case "multiplier":
                        offerReward = CreateOfferRewardBooster(offerRewardsString, BoosterType.BonusMultiplier, ref i);
                        break;
                    case "ammo":
                        offerReward = CreateOfferRewardBooster(offerRewardsString, BoosterType.AmmoBonus, ref i);
                        break;
                    case "energy":
                        offerReward = CreateOfferRewardBooster(offerRewardsString, BoosterType.Energy, ref i);
                        break;
                    default:
                        // An unknown tag ends parsing; rewards read before it are kept.
                        i = offerRewardsString.Length;
                        break;
                }
                // A helper returns null when fewer than three fields remain, which also ends the
                // loop instead of looping forever on the same index.
                if (offerReward != null)
                { offerRewards.Add(offerReward); }
                else
                { i = offerRewardsString.Length; }
            }
        }
        else
        {
            CustomDebug.LogError("Potential Error: offerRewardsString.Length is not correct");
        }
        return offerRewards;
    }

    /// <summary>
    /// Same conversion as GetListAfterSplitLine, returned as an array; a field that does not
    /// convert to T throws.
    /// </summary>
    private static T[] GetArrayAfterSplitLine<T>(string line)
    {
        string[] splitedLine = CSVReader.SplitCsvLine( line );
        List<T> lStr = new List<T>();
        for (int index = 0; index < splitedLine.Length; ++index)
        {
            lStr.Add( (T)Convert.ChangeType(splitedLine[index], typeof(T), CultureInfo.InvariantCulture));
        }
        return lStr.ToArray();
    }

    private static List<T> GetListAfterSplitLine<T>(string line)
    {
        string[] splitedLine = CSVReader.SplitCsvLine(line);
        List<T> lStr = new List<T>();
        for (int index = 0; index < splitedLine.Length; ++index)
        {
            lStr.Add((T)Convert.ChangeType(splitedLine[index], typeof(T), CultureInfo.InvariantCulture));
        }
        return lStr;
    }

    /// <summary>
    /// Passes straight through to the CSV split, so the names keep whatever text the fields hold.
    /// </summary>
    private static string[] GetStringArrayAfterSplitLine(string line)
    {
        return CSVReader.SplitCsvLine(line);
    }

    private static OfferRewardCurrency CreateOfferRewardCurrency(string[] offerRewardsString, InGameCurrencyType currencyType, ref int index)
    {
        OfferRewardCurrency offerRewardCurrency = null;
        // Checks that the value and price fields both exist: with six fields, index 3 passes (5 <
        // 6) and index 4 fails (6 < 6), giving null.
        if (index + 2 < offerRewardsString.Length)
        {
            // The value is parsed with the invariant culture, so "2.5" always reads as two and a
            // half; float.Parse throws on a malformed field.
            float firstValue = float.Parse(offerRewardsString[index + 1], CultureInfo.InvariantCulture);
            int publicPriceInBux = int.Parse(offerRewardsString[index + 2]);
            offerRewardCurrency = new OfferRewardCurrency(firstValue, currencyType, publicPriceInBux);
            // Moving by 3 puts index on the tag of the next triple.
            index = index + 3;
        }
        return offerRewardCurrency;
    }

    private static OfferRewardBooster CreateOfferRewardBooster(string[] offerRewardsString, BoosterType boosterType, ref int index)
    {
        OfferRewardBooster offerRewardBooster = null;
        // Same bounds rule as the currency helper: both fields after the tag must exist, or null
        // is returned and index stays where it was.
        if (index + 2 < offerRewardsString.Length)
        {
            float firstValue = float.Parse(offerRewardsString[index + 1], CultureInfo.InvariantCulture);
            int publicPrice = int.Parse(offerRewardsString[index + 2]);
            offerRewardBooster = new OfferRewardBooster(firstValue, boosterType, publicPrice);
            index = index + 3;
        }
        return offerRewardBooster;
    }
}
