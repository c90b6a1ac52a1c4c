/// <summary>
/// Movement hints, declared in the order TutorialManager's steps show them.
/// </summary>
public enum TutorialHintType
{
	Jump,
	Slide,
	StrafeLeft,
	StrafeRight,
	Shoot
}
