/// <summary>
/// Turns the game screen's touches into shots of the gun in hand while the runner can act.
/// </summary>
public class ShootingController
{
	public void GameTouchHandler_HandlerTouchButton_OnClick()
	{
		Actor actor = SingletonMonoBehaviour<Actor>.Instance;
		if (actor.TouchActive && !actor.isFullCollided && SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning)
		{
			SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.ShootBySingleMode();
		}
	}
}
