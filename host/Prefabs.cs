// The start: the prefabs whose path's last segment names no class of the game, with the classes they carry, as the
// engine's prefab files would.
using UnityEngine;

public static class Prefabs
{
	public static void Register()
	{
		Engine.RegisterPrefab("Prefabs/UI/Screens/FirstLaunchUI", typeof(FirstLaunch));
		Engine.RegisterPrefab("Prefabs/UI/Screens/PreGameOldUI", typeof(PreGameUI));
		Engine.RegisterPrefab("Prefabs/UI/Popups/FriendPopupUI", typeof(FriendUI));
		Engine.RegisterPrefab("Prefabs/UI/Popups/FriendInvitGiftPopup", typeof(FriendsInvitGiftPopup));
		Engine.RegisterPrefab("Prefabs/UI/Popups/SecondChanceVideoPopup", typeof(SecondChancePopup));
		Engine.RegisterPrefab("Prefabs/UI/Popups/ChallgePausePopup", typeof(PausePopup));
		Engine.RegisterPrefab("Prefabs/UI/Popups/DaillyPausePopup", typeof(PausePopup));
	}
}
