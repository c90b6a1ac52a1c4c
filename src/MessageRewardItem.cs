/*
 * Shows a claimable reward message. Callers set the public fields, then UpdateData renders them.
 * The get button is wired only while the item is enabled and runs OnItemEvent. That drops the
 * entry from the list and swaps in the already-got button. It also reports the id to the message
 * manager and may grant the Rambo gun.
 */
using UnityEngine;
using UnityEngine.UI;


public class MessageRewardItem : MessageItemBase
{
	[HideInInspector]
	public string id;
	
	[SerializeField]
	RawImage icoRawImage;
	[HideInInspector]
	public Texture2D icoTexture2D;
	
	[SerializeField]
	Text awardContentText;
	[HideInInspector]
	public string awardContent;
	
	[SerializeField]
	Text nameText;
	[HideInInspector]
	public string nameString;
	
	[SerializeField]
	public Button getButton;

	[SerializeField]
	public Button haveGetButton;
	
	[SerializeField]
	private MessageAddEf messageAddEf;

	public GameObject ranboGameObject;
	public GameObject gemGameObject;

	[SerializeField]
	Text canGetText;

	public override void UpdateData()
	{
		base.UpdateData();
		icoRawImage.texture = icoTexture2D;
		nameText.text = nameString;
		awardContentText.text = awardContent;

		// This label always shows the localised fixed phrase, not a per-item value.
		canGetText.text = LocalisationManager.Instance.GetTextByKey ("gui.messagepopup.YouCanGet");
	}

	void OnEnable()
	{
		getButton.onClick.AddListener(OnItemEvent);
	}
	
	void OnDisable()
	{
		getButton.onClick.RemoveListener(OnItemEvent);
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
		base.OnItemEvent ();
		if (LocalisationManager.Instance.languageType == LanguageType.Chinese) {
			messageAddEf.Play ();
		}
		haveGetButton.gameObject.SetActive (true);
		getButton.gameObject.SetActive (false);
		LLparseMessageManager.Instance.UpdateMessage (id);
		Gun rambo = SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID (GunID.Rambo);
		// The gun is granted only when this item shows the Rambo marker and the player does not
		// already own the gun.
		if (ranboGameObject.activeInHierarchy && !rambo.IsBought) {
			SingletonMonoBehaviour<Profile>.Instance.OpenFreeEnergysRewardUI(UIManager.Instance.CurrentScreen, UIManager.Instance.CurrentScreen.ID, BoosterType.Heroes_RamBo, 1);
			// The level is clamped to 1..5 before GunPurchased and written back after it, so the
			// gun ends with that level whatever the call sets. For example, 0 becomes 1 and 7
			// becomes 5.
			int rambolevel = Mathf.Clamp(rambo.Level, 1, 5);
			rambo.GunPurchased (null);
			rambo.Level = rambolevel;
		}
	}
}
