using UnityEngine;

/// <summary>
/// A user shown in leaderboards, on map nodes and in challenges: the player, a friend or a bot.
/// </summary>
public abstract class User
{
	private static Texture2D defaultAvatar;

	/// <summary>
	/// Blank placeholder picture for users whose own picture is not loaded.
	/// </summary>
	public static Texture2D DefaultAvatar
	{
		get
		{
			if (defaultAvatar == null)
			{
				defaultAvatar = new Texture2D(128, 128);
			}
			return defaultAvatar;
		}
	}

	public static Texture2D DefaultUserAvatar
	{
		get { return DefaultAvatar; }
	}

	public abstract string Name { get; }
	public abstract UserType UserType { get; }
	public abstract int Coins { get; }
	public abstract int Gems { get; }
	public abstract int TopScore { get; }
	public abstract int GlobalScore { get; }
	public abstract int CurrentNode { get; }
	public abstract int MaxNode { get; }
	public abstract int MaxZone { get; }
	public abstract Texture UserIcon { get; }

	public virtual Texture Avatar { get; protected set; }

	public abstract void LoadAvatar(AvatarResultDelegate resultDelegate);
	public abstract void UnloadAvatar();
	public abstract void LoadHighResAvatar(AvatarResultDelegate resultDelegate);
	public abstract void UnloadHighResAvatar();
	public abstract int GetZoneStarsCount(int zone, bool updateData = false);
}
