using System;

/// <summary>
/// A timed tutorial message ended: which one, and whether it ran its full time.
/// </summary>
public class TutorialMessageEventArgs : EventArgs
{
	public TutorialMessageEventArgs(string message, bool withSuccess)
	{
		Message = message;
		WithSuccess = withSuccess;
	}

	public string Message { get; private set; }
	public bool WithSuccess { get; private set; }
}
