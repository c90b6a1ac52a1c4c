using UnityEngine;

/// <summary>
/// A user's picture; the default picture until the user's own has loaded.
/// </summary>
public class GUIUserAvatar : MonoBehaviour
{
	[SerializeField]
	private Texture defaultAvatar;

	public Texture AvatarTexture { get; private set; }

	public void SetDefaultAvatar()
	{
		AvatarTexture = defaultAvatar;
	}

	public void UpdateAvatarTexture(Texture texture)
	{
		AvatarTexture = texture;
	}
}
