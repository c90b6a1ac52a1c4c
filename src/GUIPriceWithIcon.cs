using UnityEngine;

/// <summary>
/// A price label with its currency icon, for the tk2d screens.
/// </summary>
public class GUIPriceWithIcon : MonoBehaviour
{
	[SerializeField]
	private tk2dTextMesh priceLabel;
	[SerializeField]
	private tk2dSprite priceIcon;
	[SerializeField]
	private bool isIconHidden;

	public tk2dTextMesh PriceLabel
	{
		get { return priceLabel; }
		set { priceLabel = value; }
	}

	public tk2dSprite PriceIcon
	{
		get { return priceIcon; }
	}

	public bool IsIconHidden
	{
		get { return isIconHidden; }
		set
		{
			isIconHidden = value;
			priceIcon.gameObject.SetActive(!isIconHidden);
		}
	}

	/// <summary>
	/// The price text goes through localisation unless only the layout is to be refreshed.
	/// </summary>
	public void SetPrice(string price, bool onlyUpdate = false)
	{
		if (!onlyUpdate)
		{
			priceLabel.text = LocalisationManager.Instance.GetTextByKey(price);
		}
	}
}
