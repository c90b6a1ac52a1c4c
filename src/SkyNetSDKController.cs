// Plain stand-in for the SkyNet SDK's message receiver: the SDK's answers arrive here and are raised as events. On
// start the SDK logs in the local user (SkyNet.UserId); no questionnaire messages come from it.
using System;
using System.Collections;

public class SkyNetSDKController : SingletonMonoBehaviour<SkyNetSDKController>
{
	public static event Action<string> OnUserLoginSuccess;
	public static event Action<bool> EnableScreenRecordState;
	public static event Action<bool> QuestionaireState;
	public static event Action QuestionaireState2;
	public static event Action<string> QuestionaireReward;

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}

	private void Start()
	{
		StartCoroutine(LogIn());
	}

	private IEnumerator LogIn()
	{
		// The log-in answer comes after the scene's objects have started and subscribed.
		yield return null;
		UserLoginSuccess(SkyNet.UserId);
	}

	public void UserLoginSuccess(string user)
	{
		if (OnUserLoginSuccess != null)
		{
			OnUserLoginSuccess(user);
		}
	}

	public void ScreenRecordState(bool available)
	{
		if (EnableScreenRecordState != null)
		{
			EnableScreenRecordState(available);
		}
	}
}
