/*
 * Loading popup that spins its progress tween while shown and hides itself when the Facebook or
 * Parse login fails. For Facebook loading it polls once per frame until both logins are finished
 * and no texture downloads remain, then hides.
 */
using UnityEngine;
using System.Collections;

public class GUILoadingPopup : GUIDialogPopup
{
	[SerializeField] private TweenRotation progressbarTween;

	public bool IsFacebookLoading { get; set; }

	protected override bool IsPopupIgnoreBlockTouches
	{
		get
		{
			return true;
		}
	}


	public override void Show(System.Action<GUIControl> onFinished,bool immediately,float delay,bool callInvokes)
	{
		base.Show(onFinished, immediately, delay, callInvokes);
		gameObject.SetActive (true);

		if (IsFacebookLoading)
		{
			// Started by name so that Hide can stop it by the same name.
			StartCoroutine("CheckEndOfLoading");
		}
		progressbarTween.enabled = true;
	}
	
	public override void Hide(System.Action<GUIControl> onFinished,bool immediately,float delay,bool callInvokes)
	{
		progressbarTween.enabled = false;
		StopCoroutine("CheckEndOfLoading");
		base.Hide(onFinished, immediately, delay, callInvokes);
	}

	public void SetMessageText (string text)
	{
		Message.text = text;
	}

	protected override void OnEnable()
	{
		base.OnEnable ();
		FacebookManager.OnLoginFailedEvent += Hide;
		LLParseManager.OnLoginFailedEvent += Hide;
	}

	protected override void OnDisable()
	{
		base.OnDisable ();
		FacebookManager.OnLoginFailedEvent -= Hide;
		LLParseManager.OnLoginFailedEvent -= Hide;
	}

	private IEnumerator CheckEndOfLoading()
	{
		bool finished = false;
		while(!finished)
		{
			// All four conditions must hold in the same frame for the loop to end.
			finished = true;
			finished &= FacebookManager.IsLoggedIn;
			finished &= LLParseManager.Instance.IsLoggedIn;
			finished &= !LLParseManager.Instance.IsLoginInProcess;
			finished &= !TextureCache.HasIncompleteDownloads;

			yield return new WaitForEndOfFrame();
		}

		Hide ();
	}


}
