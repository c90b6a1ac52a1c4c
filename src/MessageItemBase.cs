/*
 * Base class for message popup entries. Start finds the enclosing MessagePopup. UpdateData writes
 * message into the label, and OnItemEvent removes this entry from that popup's list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MessageItemBase : MonoBehaviour
{
	[HideInInspector]
	public string message = string.Empty;
	
	public Text messageText;
	
	public MessagePopup messagePopup;

	public virtual void Start()
	{
		messagePopup = GetComponentInParent<MessagePopup> ();
	}

	public virtual void UpdateData()
	{
		messageText.text = message;
	}

	public virtual void OnItemEvent()
	{
		if(messagePopup!=null)
		{
			messagePopup.messageListData.Remove(this);
		}
	}
}
