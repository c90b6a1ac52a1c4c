/// <summary>
/// Base of the uGUI tweens: they play as NGUI's tweens do.
/// </summary>
public abstract class UITween : UITweener
{
	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}
}
