using UnityEngine;

/// <summary>
/// Something that drives a character's rig; the rig under this object unless one is set.
/// </summary>
public class CharacterBehaviour : MonoBehaviour
{
	[SerializeField]
	private Rig rig;

	public Rig Rig
	{
		get
		{
			if (rig == null)
			{
				rig = GetComponentInChildren<Rig>();
			}
			return rig;
		}
	}
}
