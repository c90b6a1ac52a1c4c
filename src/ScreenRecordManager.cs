/// <summary>
/// Records the run through the SkyNet SDK's recorder: the SDK says whether recording may start
/// (SkyNetSDKController.EnableScreenRecordState); a recorded run is kept until discarded and can be played back.
/// </summary>
public class ScreenRecordManager : SingletonMonoBehaviour<ScreenRecordManager>
{
	private bool hasRecording;

	public RecordState CurrentState { get; set; } = RecordState.waitSDKInitial;

	public bool ShowScreenRecordButton
	{
		get { return SkyNet.isScreenRecordSupported(); }
	}

	public void IniteScreenRecord()
	{
		SkyNet.InitScreenRecord();
	}

	/// <summary>
	/// The run is over: a recording that was running is kept.
	/// </summary>
	public void OverScreenRecord()
	{
		if (CurrentState == RecordState.startRecord)
		{
			hasRecording = true;
		}
		CurrentState = RecordState.stop;
	}

	public bool ShowPlayButton()
	{
		return hasRecording;
	}

	public void PlayScreenRecord()
	{
		if (hasRecording)
		{
			SkyNet.PlayScreenRecord();
		}
	}

	public void DiscardScreenRecording()
	{
		hasRecording = false;
	}
}
