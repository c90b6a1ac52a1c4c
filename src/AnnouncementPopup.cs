/*
 * SetInfo has to come before a click: it stores the link that OnLinkClicked opens, and both
 * buttons close the popup the same way.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the server's notice; its button, when the notice names one, opens the notice's link and closes the popup.
/// </summary>
public class AnnouncementPopup : BaseUI
{
	[SerializeField] private Text titleText;
	[SerializeField] private Text contentText;
	[SerializeField] private GameObject linkButton;
	[SerializeField] private Text linkButtonText;
	[SerializeField] private GameObject closeButton;

	private string url;

	void Start()
	{
		UIEventListener.Get(linkButton).onClick = OnLinkClicked;
		UIEventListener.Get(closeButton).onClick = OnCloseClicked;
	}

	public void SetInfo(string title, string content, string buttonName, string link)
	{
		titleText.text = title;
		contentText.text = content;
		linkButton.SetActive(!string.IsNullOrEmpty(buttonName));
		linkButtonText.text = buttonName;
		url = link;
	}

	private void OnLinkClicked(GameObject obj)
	{
		// An empty link still closes the popup, only without opening anything or clearing the
		// pause flag.
		if (!string.IsNullOrEmpty(url))
		{
			DlogManager.dlogPauseInfo = false;
			Application.OpenURL(url);
		}
		CloseAndNoOpenPreWind();
	}

	private void OnCloseClicked(GameObject obj)
	{
		CloseAndNoOpenPreWind();
	}

	/// <summary>
	/// Nothing to refresh here: all content comes from SetInfo.
	/// </summary>
	public override void UpdateUI()
	{
	}
}
