/*
 * Shows a countdown label for one ability, which is resolved lazily through AttachedAbility. Awake
 * subscribes to the ability's activated and stopped events. Activation shows the object, and
 * Update then rewrites the label every frame while show is set. Stopping hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDAbilityTimer : MonoBehaviour
{
	public AbilityType attachedAbilityType;
	public Text		   timerLbl;
	public TweenScale  timerScale;
	public bool		   show;
	
	private Ability attachedAbility;
	
	Ability AttachedAbility
	{
		get
		{
			// The lookup is cached only once it returns non-null, so a null result is retried on
			// every access.
			if(attachedAbility == null)
			{
				attachedAbility = AbilityManager.Instance.GetAbilityOfType(attachedAbilityType);
			}
			return attachedAbility;
		}		
	}
	
	void Start()
	{
		Init();
	}

	void Awake()
	{
		// Awake runs before Start, so the ability lookup happens here first and
		// AbilityManager.Instance must already exist.
		AttachedAbility.OnActivated += Activated;
		AttachedAbility.OnStopped   += Stopped;
	}

	void OnDestroy()
	{
		if(AttachedAbility != null)
		{
			AttachedAbility.OnActivated -= Activated;
			AttachedAbility.OnStopped   -= Stopped;
		}
	}
	
	string FormattedTime(float currTime)
	{
		// For example, 4.3 gives seconds 5 and ms 0.7, so the result is "05"; 4.8 gives ms 0.2, so
		// it is ":05". The colon therefore appears in the second half of each second, and an exact
		// 5.0 also gives ":05".
		int	   seconds	   = Mathf.CeilToInt(currTime);
		float  ms  		   = seconds - currTime;
		string formattedStr = seconds.ToString();
		if (seconds < 10)
		{
			formattedStr = "0" + formattedStr;
		}
		formattedStr = ms > 0.5f
			? formattedStr
			: (":" + formattedStr);
		return formattedStr;
	}
	
	void Update()
	{
		if (show)
		{
			timerLbl.text = FormattedTime(AttachedAbility.TimeLeft);
		}
	}
	
	void Activated()
	{
		timerLbl.text = FormattedTime(AttachedAbility.TimeLeft);
		Show(ShowFinished);
	}
	
	void Stopped()
	{
		Hide(HideFinished);
	}
	
	void ShowFinished(ITweener tw)
	{
		tw.SetOnFinishedDelegate(null);
	}

	void HideFinished(ITweener tw)
	{
		tw.SetOnFinishedDelegate(null);
        AbilityTimersControl.Instance.SetToRepository(this);
	}
	
	void Init()
	{
		// A Dash timer keeps its current state at Start, while every other type starts hidden.
		if (AttachedAbility.Type == AbilityType.Dash)
			return;
		HideImmediately();
	}
	
	public void Show(TweenCallback callback = null)
    {
        Debug.Log("Show");
        show = true;
        gameObject.SetActive(true);
    }
	
	public void Hide(TweenCallback callback = null)
    {
        Debug.Log("Hide");
        show = false;
        gameObject.SetActive(false);
    }
	
	public void HideImmediately()
    {
        Debug.Log("HideImmediately");
        show = false;
        gameObject.SetActive(false);
    }
}
