/// <summary>
/// Score block of the older result screen; works as the current one.
/// </summary>
public class GUIResultScoreChallengeControl : UIResultScoreChallengeControl
{
}
