/*
 * Wraps a friend's LLParseUser record as a User, reading every progress value from that record's
 * LastUserPrefs() on each access. The small avatar comes from the authenticated social platform's
 * friend list whose id matches the record's ObjectId, falling back to LeaderboardManager's default
 * avatar. The high-res avatar is fetched from the Facebook profile photo URL through TextureCache,
 * and that same URL is the key used to unload it. Zone star totals are summed over the map
 * controller's zone entries using the friend's PrefZoneKeys and cached per zone. Profile and map
 * controller singletons are looked up lazily.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

using System;
using System.Collections.Generic;


/// <summary>
/// 通过gamecenter，facebook等认证好友的数据类型
/// </summary>
public class GCFriendUser : User
{
    /// <summary>
    /// Every property dereferences this, so the constructor's argument must not be null.
    /// </summary>
    private LLParseUser parseUser;

    /// <summary>
    /// Stays null and is looked up again on the next access if Profile.Instance was null at the
    /// first access.
    /// </summary>
    private Profile cachedProfile;
    private GUIMapLevelsControllerNew cachedMapController;

	/// <summary>
	/// Maps zone index to summed stars; an entry is recomputed only when updateData is passed or
	/// the zone is missing.
	/// </summary>
	private Dictionary<int, int> cachedZoneKeys = new Dictionary<int, int>();
	
	public GCFriendUser(LLParseUser parseUserParam)
	{
		this.parseUser = parseUserParam;
	}
	
	public override string Name { get { return this.parseUser.Name; } }
	public override UserType UserType { get { return global::UserType.GcFriend; } }

	/// <summary>
	/// Calling LastUserPrefs() on every read means the values follow whatever prefs the record
	/// currently holds, with no snapshot kept here.
	/// </summary>
	public override int Coins { get { return this.parseUser.LastUserPrefs().Coins; } }

	public override int TopScore { get { return this.parseUser.LastUserPrefs().TopScore; } }

	public override int GlobalScore { get { return this.parseUser.LastUserPrefs().GlobalScore; } }

	public override int Gems { get { return this.parseUser.LastUserPrefs().Gems; } }

	public override int CurrentNode { get { return this.parseUser.LastUserPrefs().CurrentNode; } }
	public override int MaxNode { get { return this.parseUser.LastUserPrefs().MaxNode; } }
    public override int MaxZone { get { return this.parseUser.LastUserPrefs().MaxZone; } }

	public override Texture UserIcon { get { return this.parseUser.UserIcon; } }

    private Profile CachedProfile
    {
        get
        {
            if (this.cachedProfile == null)
            {
                this.cachedProfile = Profile.Instance;
            }

            return this.cachedProfile;
        }
    }
    private GUIMapLevelsControllerNew CachedMapController
    {
        get
        {
            if (this.cachedMapController == null)
            {
                this.cachedMapController = GUIMapLevelsControllerNew.Instance;
            }

            return this.cachedMapController;
        }
    }

    public GunID Outfit { get { return this.parseUser.LastUserPrefs().PrefOutfit; } }


	public LLParseUser ParseUser
	{
		get
		{
			return parseUser;
		}

		set 
		{
			// Compares through the current parseUser, so the current value must be non-null;
			// cachedZoneKeys is not cleared on replacement, so totals computed for the old record
			// stay until updateData is passed.
			if (!parseUser.Equals(value))
			{
				parseUser = value;
			}
		}
	}

	private bool IsFacebookUser
	{
		get
		{
			// A user whose username equals its GCObjectID counts as Game Center; a missing
			// GCObjectID or any other username counts as Facebook.
			return (parseUser.GCObjectID == null || !parseUser.username.Equals(parseUser.GCObjectID));
		}
	}
	
	private void Load( AvatarResultDelegate resultDelegate )
	{
		if (Social.localUser.authenticated)
		{      
			// The callback fires once for every matching friend with an image, then once more with
			// the default if Avatar is still null.
			foreach (IUserProfile user in  Social.localUser.friends) {
                if (user.id.Equals(ParseUser.ObjectId) && user != null && user.image != null) {
				    Avatar = user.image;
				    resultDelegate( Avatar );
				}
			}
			if (Avatar == null)
			{
				resultDelegate( LeaderboardManager.Instance.DefaultAvatar );
			}
		}
		else
		{
			resultDelegate( LeaderboardManager.Instance.DefaultAvatar );
		}
	}
	
	public override void UnloadAvatar()
	{
		Avatar = null;
		// Only Facebook users have a texture cached under their profile photo URL to release.
		if (IsFacebookUser)
		{
			TextureCache.UnloadTexture(FacebookManager.ProfilePhotoURLForUser(parseUser.username));
		}
	}
	
	public Texture GeTFriendIcon()
	{
		Texture friendIcon = null;
		
		// The last matching friend with an image wins; null is returned when none match.
		foreach(IUserProfile user in  Social.localUser.friends) {
            UnityEngine.Debug.LogError("------------friends-----------"+user.userName);
            if(user.id.Equals(ParseUser.ObjectId)&&user!=null&&user.image!=null){
              friendIcon = user.image;
            }
        }
		return friendIcon;
	}
	
	public override void LoadAvatar( AvatarResultDelegate resultDelegate )
	{
		// The callback fires exactly once, synchronously, with either the friend's image or the
		// default avatar; Avatar is set only in the first case.
		if (GeTFriendIcon() != null) {
			Avatar = GeTFriendIcon();
			resultDelegate( Avatar );
		} else
			resultDelegate( LeaderboardManager.Instance.DefaultAvatar );
	}

	public override void LoadHighResAvatar(AvatarResultDelegate resultDelegate)
	{
		TextureCache.LoadTextureAsync(
			FacebookManager.ProfilePhotoURLForUser(parseUser.username),
			TextureDataSource.WWW,
			TextureFormat.RGB24,
			false, 
			(Texture2D texture) => 
			{
				// The test treats both null and a destroyed Unity texture as missing and
				// substitutes User.DefaultUserAvatar.
				resultDelegate(texture ? texture : User.DefaultUserAvatar);
			});
	}

	public override void UnloadHighResAvatar()
	{
		// Unloads by the same URL LoadHighResAvatar loads from, whether or not a load happened.
		TextureCache.UnloadTexture(FacebookManager.ProfilePhotoURLForUser(parseUser.username));
	}

	public override int GetZoneStarsCount(int zone, bool updateData = false)
	{
        // The sum is recomputed when updateData is set or when the zone has not been computed
        // yet.
        if (updateData || !cachedZoneKeys.ContainsKey(zone))
        {
            // Dictionary.Add throws on an existing key, so a stale entry is removed before the
            // fresh sum is added.
            if (cachedZoneKeys.ContainsKey(zone))
            {
                cachedZoneKeys.Remove(zone);
            }

            // The zone must be a valid index into ZoneControllers or this lookup throws.
            var zoneController = this.CachedMapController.ZoneControllers[zone];
            var nodeCount = 0;
            var prefZoneKeys = this.parseUser.LastUserPrefs().PrefZoneKeys;
            for (int i = 0; i < zoneController.ZoneEntries.Count; i++)
            {
                // For entries whose levels have 3, 2 and 0 completed stars, nodeCount ends at 5
                // and that is cached for the zone.
                nodeCount += CachedProfile.MapData.GetNodeCompletedStarsForNode(zoneController.ZoneEntries[i].LevelNumber, prefZoneKeys);
            }

            cachedZoneKeys.Add(zone, nodeCount);
        }
        return cachedZoneKeys[zone];
	}
}
