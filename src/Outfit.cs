using System;
using UnityEngine;

/// <summary>
/// A part of a character's look, shown on the screens its visibility names.
/// </summary>
public class Outfit : MonoBehaviour
{
	[Flags]
	public enum OutfitVisibility
	{
		Game = 1,
		Result = 2,
		Map = 4,
		Shop = 8
	}

	[SerializeField]
	private OutfitVisibility visibility = OutfitVisibility.Game | OutfitVisibility.Result | OutfitVisibility.Map | OutfitVisibility.Shop;

	public OutfitVisibility Visibility
	{
		get { return visibility; }
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
