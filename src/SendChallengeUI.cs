/*
 * Challenge screen that finds its send and back buttons by child path in Start; both buttons open
 * the map screen. ShowChallengeScreen fills the avatar, name, top score, leaderboard position,
 * level progress and coin reward for a given user.
 */
using UnityEngine;

public class SendChallengeUI : BaseUI
{
	GameObject SendChallengeButton;

	GameObject BackButton;

	public UnityEngine.UI.Image UserIconSprite;

	public UnityEngine.UI.Text UserName;

	public UnityEngine.UI.Text UserTopScore;

	public UnityEngine.UI.Text UserPosition;

	public UnityEngine.UI.Text UserLevel;

	public UnityEngine.UI.Text RewardNum;

	void Start () 
	{
		SendChallengeButton = transform.FindChild ("ChallengeInfo/SendButton").gameObject;
		BackButton = transform.FindChild ("ChallengeTitle/ReturnBtn").gameObject;

		UIEventListener.Get (SendChallengeButton).onClick = SendChallengeMessage;
		UIEventListener.Get (BackButton).onClick = BackMainScreen;
	}

	public void ShowChallengeScreen (LeaderboardUser user)
	{
		Texture2D texture = null;
		// texture is only assigned inside the callback, so the avatar must have been delivered,
		// non-null, before the next line reads its size.
		user.LoadAvatar (delegate (Texture Texture){
			if(Texture != null)
			{
				texture =  (Texture2D)Texture;
			}
		});
		// The new rect keeps the current sprite's texture rect origin but takes the new texture's
		// full size, with a centred pivot.
		Rect rect = new Rect(UserIconSprite.sprite.textureRect.position, new Vector2(texture.width, texture.height));
		Sprite ui = Sprite.Create(texture, rect, new Vector2(0.5f,0.5f));
		UserIconSprite.sprite = ui;
		UserName.text = user.Name;
		UserTopScore.text = user.TopScore+string.Empty;
		UserPosition.text = SingletonMonoBehaviour<LeaderboardManager>.Instance.GetUserPositionFromScoreBoard(user).ToString ();
		// Shows progress as the user's MaxNode over the total node count, for example "12/40".
		UserLevel.text = user.MaxNode +"/"+ SingletonMonoBehaviour<MissionManager>.Instance.Nodes.Length;
		RewardNum.text = "+" + SingletonMonoBehaviour<ChallengeManager>.Instance.RewardConfig.sendCoinReward;
	}

	/// <summary>
	/// Sending and going back both just open MapUI with true.
	/// </summary>
	void SendChallengeMessage (GameObject obj)
	{
		UIManager.Get (UIScreens.MapUI).Open (true);
	}

	void BackMainScreen (GameObject obj)
	{
		UIManager.Get (UIScreens.MapUI).Open (true);
	}

	public override void UpdateUI ()
	{

	}
}
