using UnityEngine;

/// <summary>
/// Highlight flash of an epic title; names the sound played with it.
/// </summary>
public class EpicTitleHighlightSplash : MonoBehaviour
{
	[SerializeField]
	private string audioID;

	public string AudioID
	{
		get { return audioID; }
	}
}
