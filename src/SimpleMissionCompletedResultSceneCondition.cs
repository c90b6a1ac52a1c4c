/// <summary>
/// Shown only after a run that earned its mission at least one star.
/// </summary>
public class SimpleMissionCompletedResultSceneCondition : ResultSceneShowCondition
{
	public override bool CanBeShown
	{
		get
		{
			Mission mission = SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission;
			return base.CanBeShown && mission != null && mission.CompletedInCurrentSesion;
		}
	}
}
