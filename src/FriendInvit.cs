/*
 * Shows a friend-invite button's label and effect for a state value: any state other than 1 turns
 * the effect on and appends the reward suffix to the localised text, and the label is then moved
 * under the RectTransform picked by the clamped state and centred there.
 */
using UnityEngine;
using UnityEngine.UI;
public class FriendInvit : MonoBehaviour 
{
	[SerializeField]
	private Text textInfo;
	
	[SerializeField]
	private GameObject objEffect;
	
	[SerializeField]
	private RectTransform [] transform;
	private string [] infoKey = new string[]{"gui.achievement.button.invite","gui.achievement.button.sent","gui.achievement.button.get"};
	
	private string rewardSuffix = "+20";
	private byte firendState;
	public byte FriendState
	{
		get
		{
			return firendState;
		}
		set
		{
			firendState = value;
			if(firendState != 1)
			{
				objEffect.SetActive (true);
				// The value must be 0, 1 or 2 here, because infoKey is indexed with it before the
				// clamp below runs.
				textInfo.text = LocalisationManager.Instance.GetTextByKey(infoKey[value]) + rewardSuffix;
			}else
			{
				objEffect.SetActive (false);
				textInfo.text = LocalisationManager.Instance.GetTextByKey(infoKey[value]);
			}
			firendState = (byte)Mathf.Clamp(firendState ,0,transform.Length - 1);
			textInfo.transform.parent = transform[firendState];
			textInfo.transform.localPosition = Vector3.zero;
		}
	}
}
