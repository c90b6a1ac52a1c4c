/*
 * Shows one friend message in the popup list. UpdateData fills the base message label, then the
 * icon and name from the public fields. Acting on the item removes it from the popup's list and
 * destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageFriendsItem : MessageItemBase
{
	[SerializeField]
	RawImage icoRawImage;
	[HideInInspector]
	public Texture2D icoTexture2D;

	[SerializeField]
	Text nameText;
	[HideInInspector]
	public string nameString;

	public override void UpdateData()
	{
		base.UpdateData();
		icoRawImage.texture = icoTexture2D;
		nameText.text = nameString;
	}

	void OnNeglect()
	{
		GameObject.Destroy(gameObject);
		if(messagePopup!=null)
		{
			messagePopup.messageListData.Remove(this);
		}
	}

	public override void OnItemEvent()
	{
		base.OnItemEvent();
		GameObject.Destroy(gameObject);
	}
}
