/// <summary>
/// класс который используется для фейковых юзеров, который создаем (ботов, коих имеем используем в листведах и как соперника для подбора)
/// </summary>

using UnityEngine;

using System.Collections.Generic;


[System.Serializable]
public class Bot : User
{
    const string TEXTURES_FOLDER_PATH = "Textures";

    [SerializeField] string name;
    [SerializeField][ResourceLink] AssetLink avatarTextureLink;
    [ResourceLink][SerializeField] AssetLink avatarHighResTextureLink;

    /// <summary>
    /// The texture LoadAvatar hands out; the bot keeps no other low-res source in use here.
    /// </summary>
    [SerializeField] Texture2D avatarTexture;

    [SerializeField] int coins;
    [SerializeField] int topScore;
    [SerializeField] int globalScore;

    [SerializeField] int gems;

    [SerializeField] int currentNode; // max completed level
    [SerializeField] int  maxNode;     // max accesible level (next to completed)
    [SerializeField] int  maxZone;
    [SerializeField] int missions;

    /// <summary>
    /// Pairs a zone id with its key count; the serialized array is copied once into cachedZoneKeys
    /// by GetZoneStarsCount.
    /// </summary>
    [System.Serializable]
    private struct ZoneKeysInfo
    {
        public int ZoneId;
        public int KeysAmount;
    }

    [SerializeField]
    private ZoneKeysInfo[] zoneKeysInfo;

    private Texture  avatar;
    private Texture highResAvatar;

	/// <summary>
	/// An empty dictionary doubles as the not-yet-built flag, so an empty zoneKeysInfo array is
	/// scanned again on each call and every zone returns 0.
	/// </summary>
	private Dictionary<int, int> cachedZoneKeys = new Dictionary<int, int>();

    public override string Name
    {
        // name holds a localisation key: Name resolves it, NameKey returns it raw and TopScore
        // uses it as a lookup key.
        get { return LocalisationManager.Instance.GetTextByKey(name); }
    }
    public override UserType UserType { get { return global::UserType.Bot; } }
    public override int Coins { get { return coins; } }

    public override int Gems { get { return gems; } }

    public override int CurrentNode { get { return currentNode; } }
    public override int MaxNode { get { return maxNode; } }
    public override int MaxZone { get { return maxZone; } }

    public override UnityEngine.Texture UserIcon { get { return avatar; } }

    public override int TopScore
    {
        get
        {
			// Looks up this bot's score under BOTS_SCORE_DATA_KEY by its name key, passing the
			// serialized topScore as the last argument.
			return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.BOTS_SCORE_DATA_KEY, name, topScore);
        }
    }

    public override int GlobalScore
    {
        get { return globalScore; }
    }

    public override Texture Avatar { get { return this.avatar; } protected set { this.avatar = value; } }

    public string NameKey { get { return name; } }


    public Bot()
    {
	}


    #region USER_AVATAR

    /// <summary>
    /// Leaves Avatar set, since the low-res avatar is the serialized avatarTexture and nothing is
    /// loaded here.
    /// </summary>
    public override void UnloadAvatar()
    {
    }

    public override void LoadAvatar(AvatarResultDelegate resultDelegate)
    {
        // Completes synchronously: the first call copies avatarTexture into Avatar and later calls
        // reuse it; if avatarTexture is null the callback receives null each time.
        if (this.Avatar != null)
        {
            resultDelegate(this.Avatar);
        }
        else
        {
            this.Avatar = this.avatarTexture;
            resultDelegate(this.Avatar);
        }
    }

    public override void LoadHighResAvatar(AvatarResultDelegate resultDelegate)
    {
        // The streaming assets path built from avatarHighResTextureLink is both the load key here
        // and the unload key below, so the two must match.
        TextureCache.LoadTextureAsync(
            TextureCache.PlatformPath(avatarHighResTextureLink.StreamingAssetPath),
            TextureDataSource.StreamingAssets,
            TextureFormat.RGB24,
            false, 
            (Texture2D texture) => 
            {
				this.highResAvatar = texture;
                resultDelegate(this.highResAvatar);
            });
    }

    public override void UnloadHighResAvatar()
    {
        // Unloads only once a high-res texture has been received, then drops the reference.
        if (this.highResAvatar != null)
        {
            TextureCache.UnloadTexture(TextureCache.PlatformPath(avatarHighResTextureLink.StreamingAssetPath));
            this.highResAvatar = null; 
        }
    }
    #endregion USER_AVATAR

	public override int GetZoneStarsCount(int zone, bool updateData = false)
	{
        if (this.cachedZoneKeys.Count == 0)
        {
            foreach (var info in this.zoneKeysInfo)
            {
                // Dictionary.Add throws on a repeated key, so every ZoneId in zoneKeysInfo must be
                // unique.
                this.cachedZoneKeys.Add(info.ZoneId, info.KeysAmount);
            }
        }

        // updateData is not consulted here, because bot key counts come only from serialized data.
        if (this.cachedZoneKeys.ContainsKey(zone))
        {
            return this.cachedZoneKeys[zone];
        }

        CustomDebug.LogError("---------Player::GetZoneStarsCont:没有对应的key:" + zone);
        return 0;
	}
}
