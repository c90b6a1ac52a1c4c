/// <summary>
/// Screen recording state: waiting for the recording SDK, recording, or stopped.
/// </summary>
public enum RecordState
{
	waitSDKInitial,
	startRecord,
	stop
}
