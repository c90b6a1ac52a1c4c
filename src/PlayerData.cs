/*
 * Fills a friend row from a PlayerInfo. The setter activates the row, then, by currentType, writes
 * the name, and the top score where one exists. It also requests an avatar through a callback that
 * sets the image only for a non-null texture.
 */
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;
using UnityEngine.UI;

public class PlayerData : MonoBehaviour
{
    [SerializeField]
	private RawImage icoRawImage;
	[SerializeField]
	private Text nameText;
	[SerializeField]
	private Text scoreText;
	public PlayerInfo Player
	{
		set
		{
			var info = value;
			this.gameObject.SetActive (true);
			switch (info.currentType)
			{
			// FBLogin only shows the row, so the name, score and image keep whatever they held
			// before.
			case PlayerTpye.FBLogin:
				break;
			case PlayerTpye.InivteFriend:
				// Invite rows set no score, so scoreText keeps its previous value.
				nameText.text = info.FBUser.userName;
				info.FBUser.LoadProfilePhoto (
					(x) => {
						if(x != null){
							icoRawImage.texture = x;		
						}
					}
				);
				break;
			case PlayerTpye.RankFriend:
				nameText.text = info.PlayerUser.Name;
				scoreText.text = info.PlayerUser.TopScore.ToString ();
				info.PlayerUser.LoadAvatar (
					(Texture) => {
						if(Texture!=null){
							icoRawImage.texture = Texture;
						}
					}
				);
				break;
			case PlayerTpye.NewFriend:
				nameText.text = info.NewUser.FriendName;
				scoreText.text = info.NewUser.TopScore.ToString ();
				info.NewUser.LoadAvatar (
					(Texture) => {
						if(Texture!=null){

							icoRawImage.texture = Texture;
						}
					}
				);
				break;
			case PlayerTpye.RecommendFriend:
				nameText.text = info.RecommendUser.FriendName;
				scoreText.text = info.RecommendUser.TopScore.ToString ();
				info.RecommendUser.LoadAvatar (
					(Texture) => {
						if(Texture!=null){
							
							icoRawImage.texture = Texture;
						}
					}
				);
				break;
			}
		}
	}
}
