/// <summary>
/// Turns the game screen's touches into shots of the gun in hand while the run goes on.
/// </summary>
public class ShootingController
{
	public void GameTouchHandler_HandlerTouchButton_OnClick()
	{
		if (!SingletonMonoBehaviour<Actor>.Instance.isFullCollided && SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning)
		{
			SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.ShootBySingleMode();
		}
	}
}
