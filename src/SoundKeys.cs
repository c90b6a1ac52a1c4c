/// <summary>
/// Names of the sounds that are built from game data.
/// </summary>
public static class SoundKeys
{
	public static class FX
	{
		private const string LOBBY_SOUND_PREFIX = "Lobby";

		/// <summary>
		/// The idle sound of a hero on the heroes screen, e.g. "LobbyBuddyGun".
		/// </summary>
		public static string GetLobbySoundKey(GunID gunId)
		{
			return LOBBY_SOUND_PREFIX + gunId;
		}
	}
}
