using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Run message for an earned achievement: its text and its reward.
/// </summary>
public class InGameMessageAchievement : InGameMessageInfo
{
	[SerializeField]
	private Text message;

	[SerializeField]
	private PriceWithIcon priceWithIcon;

	public Text Message
	{
		get { return message; }
	}

	public PriceWithIcon PriceWithIcon
	{
		get { return priceWithIcon; }
	}
}
