/*
 * Shows one challenge entry on the map. CreateChallenge attaches a Challenge, writes the text and
 * reward for its state, sizes the avatar quad from a layout cell and swaps in the user's picture
 * when the challenge supplies it. Start then wires the accept, reward and send-back buttons and
 * subscribes UpdateState to the challenge's state-change event, so CreateChallenge has to run
 * before Start or that subscription meets a null challenge. Each state shows one control, found by
 * matching index in two parallel lists; accepting marks the challenge active and moves the buddy
 * to the lobby.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapChallengeRecordInfo : MonoBehaviour
{
	private const string BEAT_KEY = "mission.challenge.beatplayer";  
	private const string DEFEAT_KEY = "mission.challenge.beat"; 
	private const string IN_PROGRESS_KEY = "mission.challenge.inprogress"; 

	/// <summary>
	/// Parallel lists: challengeStates[i] picks challengeStateControls[i]; the control list must
	/// not be empty, since its first entry is the fallback.
	/// </summary>
	[SerializeField]
	List<Challenge.ChallengeState> challengeStates;
	[SerializeField]
	List<GameObject> challengeStateControls;

	[SerializeField]
	MeshRenderer userFace;
	[SerializeField]
	GUILayoutCell userFaceCell;
	[SerializeField]
	tk2dTextMesh textField;

	[SerializeField]
	tk2dUIItem acceptButton;

	[SerializeField]
	tk2dSprite rewardIcon;
	[SerializeField]
	tk2dTextMesh rewardText;

	[SerializeField]
	tk2dTextMesh expRewardText;


	[SerializeField]
	tk2dUIItem rewardButton;

	[SerializeField]
	tk2dUIItem throwChallengeButton;

	[SerializeField]
	GUILayouter layouter;

    public GUILayouter Layouter
    {
        get
        {
            return layouter;
        }
    }



    GameObject currentControl;

    Challenge attachedChallenge;

    Rect entrySize;
    public Rect EntrySize
    {
        get
        {
            return entrySize;
        }
    }

    void Start()
    {
        acceptButton.OnClick += ShowChallengeLobby;
        rewardButton.OnClick += PickReward;
        throwChallengeButton.OnClick += SendChallenge;

        attachedChallenge.OnChallengeStateChanged += UpdateState;
    }

    public void SetEntrySize(Rect r)
    {
        entrySize = r;
    }

    public void CreateChallenge(Challenge challenge)
    {
        attachedChallenge = challenge;
        UpdateState();
        // X and Y both take the cell's size value so the avatar stays square, and Z is zero.
        userFace.transform.localScale = new Vector3(userFaceCell.SizeValue, userFaceCell.SizeValue, 0);

        // Reading material gives this renderer its own material instance, so the avatar texture
        // does not spread to other objects sharing it; the default avatar shows until the callback
        // replaces it.
        Material mat = userFace.material;
        mat.mainTexture = User.DefaultUserAvatar;
        challenge.UserTexture((Texture texture) =>
        {
            mat.mainTexture = texture;
        });
    
    }

	private void ShowChallengeLobby()
	{
		SingletonMonoBehaviour<GameLayerController>.Instance.Reset();
		CloseAfterAccept(null);
 	}

	private void CloseAfterAccept(GUIControl control)
	{
		SingletonMonoBehaviour<ChallengeManager>.Instance.SetActiveChallenge(attachedChallenge);
		Debug.Log("GUIMapLevelsControllerNew.Instance.MoveBuddyToLobby();");
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.MoveBuddyToLobby();
	}

    private void UpdateState()
    {
        // All state controls are hidden first, so only the one for the current state is left
        // visible.
        foreach (GameObject control in challengeStateControls)
        {
            control.SetActive(false);
        }

        switch (attachedChallenge.state)
        {
            case Challenge.ChallengeState.CanBeAccepted :
                UpdateChallengeDescription();
                break;

            case Challenge.ChallengeState.CanPickReward :
                UpdateBeatenDescription();
                break;

            // The throw-back state shares the beaten text with the reward state; only the visible
            // control differs.
            case Challenge.ChallengeState.CanThrowChallenge :
                UpdateBeatenDescription();
                break;

            case Challenge.ChallengeState.InProgress :
                textField.text = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(IN_PROGRESS_KEY);
                break; 
        }

        // The reward amount is written in every state.
        rewardText.text = attachedChallenge.Reward.ToString();
        
        currentControl = GetControlByState(attachedChallenge.State);
        currentControl.SetActive(true);
    }

    private void UpdateChallengeDescription()
    {
		// Grey rich text: the localized mission description with %tag_target% replaced by the
		// first target value, then the defeat phrase and the sender's name.
		string text = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(attachedChallenge.AttachedMission.Description);

		text = text.Replace("%tag_target%", StringExtension.FloatToString(attachedChallenge.AttachedMission.TargetValues[0]));

		text = text + " <color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(DEFEAT_KEY) + " " + attachedChallenge.fromName;

		textField.text = text;
    }

    private void UpdateBeatenDescription()
    {
		string text = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(BEAT_KEY);

		// The sender's name is coloured green, and the tag after it turns the rest of the text
		// back to grey.
		text = text.Replace("%tag_user%", "<color=\"#64B804FF\">" + attachedChallenge.fromName + "<color=\"#666666FF\">");

		textField.text = text;
    }

    private void PickReward()
    {
        attachedChallenge.PickReward();
    }

    private void SendChallenge()
    {
        
        attachedChallenge.SendBackChallenge();
    }

    private GameObject GetControlByState(Challenge.ChallengeState state)
    {
        // Example: states [CanBeAccepted, InProgress] with state InProgress return the second
        // control; an unmatched state falls back to the first.
        for (int i = 0; i < challengeStates.Count; i++)
        {
            if (challengeStates[i] == state)
            {
                return challengeStateControls[i];
            }
        }
        return challengeStateControls[0];
    }

}
