// Stand-in for the tween library's callback interface (ITweener, TweenCallback) that TweenPosition, TweenScale,
// TweenColor ... (stubs/NGUI) hand to their finished callbacks. It lives here because the tweens in this folder take it.
public delegate void TweenCallback(ITweener tween);

public interface ITweener
{
	void SetOnFinishedDelegate(TweenCallback callback);

	void RemoveOnFinishedDelegate(TweenCallback callback);
}
