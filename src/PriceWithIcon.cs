/*
 * Lays out a price label and its icon side by side. The label's dirty-vertices callback runs
 * OnValueChanged, so each text change measures the string from the font's glyph advances and moves
 * the label and icon horizontally according to anchor. When the icon is hidden, the label is
 * centred at 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class PriceWithIcon : MonoBehaviour
{
	[SerializeField]
	private Text priceLabel;

	[SerializeField]
	private Image priceIcon;

	[SerializeField]
	private TextAnchor anchor;

	[SerializeField]
	private Image priceCross;

	[SerializeField]
	private float offset;

	[SerializeField]
	private int debugPrice;

	[SerializeField]
	private bool isIconHidden;

	[SerializeField]
	private bool isPriceCrossed;

	[SerializeField]
	private bool isInverseOrder;

	private Transform cachedTransform;
	public Transform CachedTransform
	{
		get {
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}
			
			return cachedTransform;
		}
	}

	private Transform iconTransform;

	public bool IsIconHidden
	{
		get
		{
			return isIconHidden;
		}

		set
		{
			isIconHidden = value;

			// Resetting x to 0 centres the label at once, since it is no longer paired with the
			// icon.
			if (isIconHidden)
			{
				priceLabel.rectTransform.SetLocalPositionX(0);
				priceIcon.gameObject.SetActive(false);
			}
			else
			{
				priceIcon.gameObject.SetActive(true);
			}
		}
	}

	private float maxLenghtForText;

	public float ControlSize{ get; set;}

	public bool IsPriceCrossed
	{
		get
		{
			return isPriceCrossed;
		}
		set
		{
			isPriceCrossed = value;

			if (priceCross != null)
			{
				priceCross.gameObject.SetActive(isPriceCrossed);
				priceCross.color = priceLabel.color;

				if (isPriceCrossed)
				{
					priceCross.transform.localPosition = priceLabel.transform.localPosition;
					// Width follows the label: a label 120 wide gives a cross 32.5 wide and 0.5
					// high.
					priceCross.rectTransform.sizeDelta = new Vector2((PriceLabel.rectTransform.sizeDelta.x + 10f) * 0.25f, 0.5f);
				}
			}
		}
	}

	public Text PriceLabel
	{
		get
		{
			return priceLabel;
		}
		set
		{
			priceLabel = value;
		}
	}

	public Image PriceIcon
	{
		get {
			return priceIcon;
		}
	}

	private bool IsInverseOrder
	{
		get
		{
			return isInverseOrder;
		}
	}
	public void RepositionForCell(LayoutCellInfo info)
	{
		maxLenghtForText = info.cellRect.width;
	}

	private void Awake()
	{
		UpdatePositions();
	}

	private void OnEnable()
	{
		// Any change that dirties the label's vertices triggers a re-layout; the callback is
		// removed in OnDisable.
		priceLabel.RegisterDirtyVerticesCallback(OnValueChanged);
	}

	private void OnDisable()
	{
		priceLabel.UnregisterDirtyVerticesCallback(OnValueChanged);
	}

	public void SetPrice(string price, bool onlyUpdate = false)
	{
		// With onlyUpdate, the text is left alone and only the layout is refreshed; otherwise
		// price is treated as a localisation key.
		if (!onlyUpdate)
		{
			priceLabel.text = LocalisationManager.Instance.GetTextByKey(price);
		}

		UpdatePositions();
	}

	public void DebugPrice()
	{
		UpdatePositions();
	}

	private void CheckIconTransform()
	{
		if (priceIcon != null)
		{
			iconTransform = priceIcon.transform;
		}
	}

	private void UpdatePositions()
	{
		CheckIconTransform();
		OnValueChanged();
	}

	private void OnValueChanged()
	{
		if(priceIcon.gameObject.activeInHierarchy)
		{
			float textX = GetTextX();

			float iconX = priceIcon.rectTransform.sizeDelta.x;

			float pos = textX + iconX + offset;
			
			switch(anchor)
			{
			case TextAnchor.MiddleCenter:
				// Centres the pair: with textX 60, iconX 20 and offset 4, pos is 84, the icon goes
				// to -32 and the label to 12.
				priceIcon.rectTransform.SetLocalPositionX((pos - iconX) / -2);
				priceLabel.rectTransform.SetLocalPositionX((pos - textX) / 2);
				break;
				
			case TextAnchor.MiddleLeft:
				// Left-aligned: the same numbers put the label at 30 and the icon at 74.
				priceIcon.rectTransform.SetLocalPositionX(textX + offset  + iconX / 2);
				priceLabel.rectTransform.SetLocalPositionX(textX / 2);
				break;
			}
		}
		else
		{
			// Anchors other than the two above move nothing, but an icon that is inactive in the
			// hierarchy always puts the label at x 0.
			priceLabel.rectTransform.SetLocalPositionX(0);
		}
	}

	private float GetTextX()
	{
		float textSize = 0f;
		CharacterInfo info;
		// Characters must be requested in the font texture first so GetCharacterInfo has glyph
		// data for them.
		priceLabel.font.RequestCharactersInTexture(priceLabel.text, priceLabel.fontSize, priceLabel.fontStyle);
		for (int i = 0; i < priceLabel.text.Length; i++)
		{
			priceLabel.font.GetCharacterInfo(priceLabel.text[i], out info, priceLabel.fontSize);
			textSize += info.advance;
		}

		return textSize;
	}
}
