/*
 * Only while enabled, the component listens for the map controller's zone-kings event and for
 * clicks on itself. On each zone-kings event it picks the best non-player friend for zone
 * KingOfZone and loads that friend's avatar into the portrait. A click passes the zone number, the
 * local x and the portrait to the map controller.
 */
using UnityEngine;

/// <summary>
/// Portrait of the zone's king: the friend with the most stars in the zone.
/// </summary>
public class MapZoneKing : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer portrait;

	private User king;

	public int KingOfZone { get; set; }

	private void OnEnable()
	{
		GUIMapLevelsControllerNew.OnZoneKingsChanged += UpdateKing;
		UIEventListener.Get(gameObject).onClick += OnClick;
	}

	private void OnDisable()
	{
		GUIMapLevelsControllerNew.OnZoneKingsChanged -= UpdateKing;
		UIEventListener.Get(gameObject).onClick -= OnClick;
	}

	private void UpdateKing()
	{
		User newKing = null;
		int bestStars = 0;
		foreach (var user in SingletonMonoBehaviour<LeaderboardManager>.Instance.FriendsScores)
		{
			if (user.UserType == UserType.Player)
			{
				continue;
			}

			// KingOfZone counts from 1, while the star count takes a zero-based zone index, so
			// zone 1 reads index 0.
			int stars = user.GetZoneStarsCount(KingOfZone - 1, true);
			// The comparison is strict and starts from 0, so friends with no stars never become
			// king, and on a tie the earlier friend in the list stays king.
			if (stars > bestStars)
			{
				bestStars = stars;
				newKing = user;
			}
		}

		king = newKing;
		portrait.gameObject.SetActive(king != null);
		if (king != null)
		{
			king.LoadAvatar(texture =>
			{
				// If the loaded texture is not a Texture2D, the default avatar is used instead.
				Texture2D face = texture as Texture2D ?? User.DefaultAvatar;
				portrait.sprite = Sprite.Create(face, new Rect(0f, 0f, face.width, face.height), new Vector2(0.5f, 0.5f));
			});
		}
	}

	public void Unload(UserType type)
	{
		// A king of another user type stays loaded.
		if (king != null && king.UserType == type)
		{
			king.UnloadAvatar();
			king = null;
			portrait.gameObject.SetActive(false);
		}
	}

	private void OnClick(GameObject button)
	{
		SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ClickAreaKing(0f, transform.localPosition.x, KingOfZone, portrait.gameObject);
	}
}
