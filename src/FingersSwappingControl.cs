using UnityEngine;

/// <summary>
/// The tutorial's two-finger swap hint.
/// </summary>
public class FingersSwappingControl : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
