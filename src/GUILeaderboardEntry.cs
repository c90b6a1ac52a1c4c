/*
 * One scroll row in either of two modes: a leaderboard user with rank, score, avatar and challenge
 * button, or an invitable Facebook friend with an invite button. Each Initialize overload sets up
 * its own mode and clears the other mode's references, since pooled cells are reused across modes.
 * SetEntrySize must be called before Initialize, because both overloads copy entrySize into the
 * layouter. Awake captures the invite button defaults so that a reused cell can restore them.
 */
using System;
using Facebook;
using UnityEngine;

public class GUILeaderboardEntry : MonoBehaviour
{
	/// <summary>
	/// Added to every row height, so a height of 80 is stored as 81.
	/// </summary>
	public static int CELL_SIZE_ADDITION_TO_PREVENT_SUBPIXEL_RENDER_ERROR = 1;

	public tk2dTextMesh number;
	public tk2dTextMesh userName;
	public tk2dTextMesh score;
	public GUIUserAvatar avatar;
	public tk2dBaseSprite background;
	public tk2dBaseSprite challengeButtonBgd;
	public tk2dBaseSprite challengeButtonSword;

	public tk2dBaseSprite inviteButtonBgd;
	public tk2dTextMesh inviteButtonLabel;

	public GUILayouter layouter;
	public tk2dUIItem challengeButton;
	public tk2dUIItem inviteBtn;
	public GameObject challengeButtonShadow;

	public Color disabledBgdColor;
	public Color disabledTextColor;
	public Color activeChallengeColor;
	public Color userColor;
	public Color scoreDefaultColor;

	[SerializeField]
	private GUILayoutCell rightControlCell;

	/// <summary>
	/// Set from the user's type by the user overload.
	/// </summary>
	public bool IsPlayerCell { get { return isPlayerCell; } }
	
	private Rect entrySize;
	private LeaderboardUser attachedUser;
	private User userObj;
	private FacebookUser invitableUser;
	private bool isPlayerCell;
	/// <summary>
	/// -1 stands for no gate until the invite overload sets one.
	/// </summary>
	private int zoneUnlockGateID = -1;
	private Color inviteBgdDefaultColor;
	private Color inviteLabelDefaultColor;
	private string inviteLabelDefaultText;
	

	private void Awake()
	{
		// Snapshot of the invite button's initial look, restored by the friend overload for
		// friends not yet invited.
		inviteBgdDefaultColor = inviteButtonBgd.color;
		inviteLabelDefaultColor = inviteButtonLabel.color;
		inviteLabelDefaultText = inviteButtonLabel.text;
	}

	private void Start()
	{
		// Subscribed once; each click acts on whichever user is attached at that moment.
		challengeButton.OnClick += OpenChallengeScreen;
		inviteBtn.OnClick += SendInvite;
	}

	private void ClosePopup(GUIControl control)
	{
		// Runs after the popup has hidden and reopens the challenge screen with the flag false.
		GUIChallengeScreenControl.ShowScreenWithUser(attachedUser, false);
	}

	private void OpenChallengeScreen()
	{
		// Inside a screen, the challenge screen opens with the flag true only on game over; inside
		// a shown popup, the popup is hidden and ClosePopup opens it again, so both paths can run.
		GUIScreen screen = gameObject.GetComponentInParent<GUIScreen>();
		
		if (screen != null)
		{
			GUIChallengeScreenControl.ShowScreenWithUser(attachedUser , screen.ScreenID == UIScreenIDEnum.GameOver);
		}

		GUIPopup popup = gameObject.GetComponentInParent<GUIPopup>();
		if (popup != null && popup.IsShown)
		{
			popup.Hide(ClosePopup);
		}
	}

	private void SendInvite()
	{
		// On success the friend is stamped with the gate, the button shows Sent in disabled
		// colours and the friend is recorded as invited; on failure the button is unchanged.
		invitableUser.Invite((success) =>
		{
			if (success)
			{
				invitableUser.zoneUnlockGateID = zoneUnlockGateID;
				inviteButtonBgd.color = disabledBgdColor;
				inviteButtonLabel.color = disabledTextColor;
				inviteButtonLabel.text = "Sent";
				FacebookManager.AddInvitedFriend(invitableUser);
			}
		});
	}
	public void SetEntrySize(Rect r)
	{
		// Rect is a struct, so only the stored copy is enlarged.
		r.height += CELL_SIZE_ADDITION_TO_PREVENT_SUBPIXEL_RENDER_ERROR;
		entrySize = r;
	}

	public void Initialize(User user, int index, LeaderboardType targetLeaderboardType)
	{
		userObj = user;

		// The text is set before the right cell is sized, because the size reads the text mesh
		// bounds.
		score.text = GetValueToShow(userObj, targetLeaderboardType);
        score.color = scoreDefaultColor;
		score.gameObject.SetActive(true);
		// Right cell is 84 plus the score text width, halved on retina, so a 100-unit score gives
		// 184, or 84 + 50 = 134 on retina.
		rightControlCell.SizeValue = 84 + (score.CurrentMeshBounds.size.x * (tk2dSystem.IsRetina ? 0.5f : 1));
		// Uses the size from SetEntrySize.
		layouter.OccupiedPixels = entrySize;

        number.text = index.ToString();
        userName.text = userObj.Name;

        if (avatar != null)
        {
            avatar.SetDefaultAvatar();
        }

        // Callback may arrive after the cell is reused, so a late texture is applied only if the
        // row still shows the same user.
        userObj.LoadAvatar((texture) =>
		{
			if (avatar != null && userObj == user)
			{
				if (texture != null)
				{
					avatar.UpdateAvatarTexture(texture);
				}
			}
		});

        background.color = Color.white;

        number.color = disabledTextColor;
        userName.color = disabledTextColor;

        challengeButton.gameObject.SetActive(true);

        // Colours are first reset to defaults; the player row then uses userColor, and both player
        // and GcFriend rows get a disabled challenge button.
        isPlayerCell = userObj.UserType == UserType.Player;

        if (isPlayerCell)
        {
			background.color = Color.white;
			
			number.color = userColor;
			userName.color = userColor;
			score.color = userColor;

			challengeButtonBgd.color = disabledBgdColor;
			challengeButtonShadow.SetActive(false);
			challengeButton.enabled = false;
			inviteBtn.gameObject.SetActive(false);
        }
        else if (userObj.UserType == UserType.GcFriend)
        {
            challengeButtonBgd.color = disabledBgdColor;
            challengeButtonShadow.SetActive(false);
            challengeButton.enabled = false;
            inviteBtn.gameObject.SetActive(false);
        }
        else
        {
            // Challenge state is looked up by ObjectId; a user already challenged gets a dimmed,
            // disabled button with no shadow.
            bool alreadyChallenged = ChallengeManager.ChallengeSentToUsers.ContainsKey((userObj as LeaderboardUser).ParseUser.ObjectId);
            challengeButtonBgd.color = alreadyChallenged ? disabledBgdColor : activeChallengeColor;
			inviteBtn.gameObject.SetActive(false);
			challengeButtonShadow.SetActive(!alreadyChallenged);
			challengeButton.enabled = !alreadyChallenged;
        }

		// Clearing the invite target keeps a reused cell from inviting its previous friend.
		invitableUser = null;
		attachedUser = userObj as LeaderboardUser;
	}

	public void Initialize(FacebookUser facebookUser, int unlockGateID = -1)
	{
		zoneUnlockGateID = unlockGateID;
		// Fixed right-cell width for the invite button, in place of the score-based size.
		rightControlCell.SizeValue = 170;
		layouter.OccupiedPixels = entrySize;

		number.text = String.Empty;
		userName.text = facebookUser.userName;
        score.gameObject.SetActive(false);
        challengeButton.gameObject.SetActive(false);
        inviteBtn.gameObject.SetActive(true);

		background.color = Color.white;
		
		number.color = disabledTextColor;
		userName.color = disabledTextColor;

        // Layout is redone after the score and challenge children are hidden and the invite button
        // is shown.
        layouter.UpdateLayout();
		
		invitableUser = facebookUser;
		attachedUser = null;
		// With userObj null, a late avatar callback from this cell's previous user fails its
		// userObj == user check and is dropped.
		userObj = null;
		// Matched by user name, so two friends with the same name both show Sent; otherwise the
		// button is restored to its initial state.
		if (FacebookManager.InvitedFriends.Exists(t => t.userName.Equals(facebookUser.userName)))
		{
			inviteButtonBgd.color = disabledBgdColor;
			inviteButtonLabel.color = disabledTextColor;
			inviteButtonLabel.text = "Sent";
		}
		else
		{
			inviteButtonBgd.color = inviteBgdDefaultColor;
			inviteButtonLabel.color = inviteLabelDefaultColor;
			inviteButtonLabel.text = inviteLabelDefaultText;
		}

	}
	
	private string GetValueToShow(User user, LeaderboardType leaderboardType)
	{
		// Only the Friends board shows a score, for example a TopScore of 1200 as "1200"; any
		// other type shows blank.
		switch (leaderboardType)
		{
			case LeaderboardType.Friends:
				return user.TopScore.ToString();
			default:
				return String.Empty;
		}
	}
}
