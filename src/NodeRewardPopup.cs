/*
 * Shows the reward for a map node and grants it on close. Open uses CustomReward if set, or else
 * the reward of the node before the profile's current node. It spawns a camera prefab holding a
 * copy of the reward model, then fills the value label and title. Closing collects the reward
 * through CustomReward or the map controller and destroys the spawned camera. It also clears
 * CustomReward, so the next Open falls back to the node reward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NodeRewardPopup : BaseUI
{
	private const string TITLE_LOCALISATION_KEY = "gui.popup.nodereward";

	private const float TEXT_BOUNDS_ADDITIONAL_X_SIZE = 100f;

	private const string COINS_SPRITE_NAME = "coins_48pt";
	private const string GEMS_SPRITE_NAME = "gems_48pt";

	[SerializeField]
	private GameObject getRewardButton;
	[SerializeField]
	private Text popUpTitle;

	[SerializeField]
	private PriceWithIcon rewardValue;
	[SerializeField]
	private Image rewardValueBack;

	[SerializeField]
	private GameObject cameraPrefab;

	public int CurrentNode
	{
		get;
		set;
	}

	public NodeReward CustomReward
	{
		get;
		set;
	}

	public string CustomTitle
	{
		get;
		set;
	}

	private NodeReward CurrentReward
	{
		get;
		set;
	}

	private List<GameObject> currentCamera;

	public void Start()
	{
		UIEventListener.Get(getRewardButton).onClick += OnGetRewardButton;
	}

	void OnGetRewardButton(GameObject obj)
	{
		CloseAndNoOpenPreWind(true);
	}


	public override void Open(bool isClosePreScreen = false)
	{
		base.Open(isClosePreScreen);
		
		// The profile node minus one, floored at 0. A profile node of 3 gives index 2, shown as
		// "3" in the title, and 0 stays 0.
		CurrentNode = Mathf.Max(0, SingletonMonoBehaviour<Profile>.Instance.CurrentNode - 1);
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.IsTimeToCollectReward = true;

		if (currentCamera == null) {
			currentCamera = new List<GameObject>();
		}

		// Each Open adds one camera object, and each close removes the oldest one.
		GameObject cameraTemp = GameObject.Instantiate (cameraPrefab);
		Camera tempCamera = cameraTemp.GetComponentInChildren<Camera> ();
		currentCamera.Add (cameraTemp);

		if (CustomReward != null) {
			CurrentReward = CustomReward;
			
		} else
		{
		// LevelEntries must hold at least CurrentNode + 1 entries.
		CurrentReward = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.LevelEntries[this.CurrentNode].NodeReward;
		}

		GameObject newRewardItem = GameObject.Instantiate(CurrentReward.NodeRewardPopupObject);
		Transform t = newRewardItem.transform;
		// The model sits under the spawned camera, so destroying the camera object also removes
		// the model.
		t.parent = tempCamera.transform;
		t.localPosition = CurrentReward.PopupPosition + new Vector3 (0, 0.5f, 0);
		t.localRotation = CurrentReward.PopupRotation;
		// The reward's field of view is tripled, so a CameraFov of 20 gives 60.
		tempCamera.fieldOfView = CurrentReward.CameraFov*3f;
		// Coins and gems rewards show their currency icon; any other reward hides the icon.
		if (CurrentReward is CoinsReward)
		{
			this.SetUpText(this.CurrentReward.RewardDescription,COINS_SPRITE_NAME,isIconHidden:false);
		}
		else if(CurrentReward is GemsReward)
		{
			this.SetUpText(this.CurrentReward.RewardDescription,GEMS_SPRITE_NAME,isIconHidden:false);
		}
		else
		{
			this.SetUpText(this.CurrentReward.RewardDescription,string.Empty,isIconHidden:true);
		}

		if (this.CustomTitle != null)
		{
			this.popUpTitle.text = CustomTitle;
		}
		else
		{
			// The title shows the 1-based node number in place of the %tag_target% placeholder.
			this.popUpTitle.text = LocalisationManager.Instance.GetTextByKey(TITLE_LOCALISATION_KEY).Replace("%tag_target%",(this.CurrentNode + 1).ToString());
		}
	}
	
	public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
	{
		// A custom reward collects itself. Only node rewards go through the map controller and
		// reset its IsTimeToCollectReward flag.
		if (CustomReward != null) {
			CustomReward.CollectReward();
		} else
		{
			SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.CollectReward(rewardNodePosition: this.CurrentNode,reward: this.CurrentReward);
			SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.IsTimeToCollectReward = false;
		}

		if (currentCamera != null) {
			RemoveCameraItem();
		}
		this.CustomReward = null;
		base.CloseAndNoOpenPreWind(isSetCurrent);
	}

	void RemoveCameraItem()
	{
		if (currentCamera.Count > 0) {
			GameObject tempNode = currentCamera [0];
			tempNode.SetActive (false);
			// The object is deactivated and destroyed at once, so it is gone before base closing
			// runs.
			GameObject.DestroyImmediate (tempNode);
			currentCamera.RemoveAt(0);
		}
	}

	//Change the message in the popup.
	private void SetUpText(string message, string iconName, bool isIconHidden)
	{
		this.rewardValue.IsIconHidden = isIconHidden;
		
		if(!isIconHidden)
		{
			this.rewardValue.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency,iconName);
		}
		
		this.rewardValue.SetPrice(message, false);
		Vector3 backBoundsSize = this.rewardValue.PriceLabel.rectTransform.sizeDelta;
		
		backBoundsSize.x = this.rewardValue.ControlSize;
	}
	
	public override void UpdateUI()
	{
	}
}
