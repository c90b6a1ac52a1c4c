using UnityEngine;

/// <summary>
/// A bonus offered with the revive: shown on the save-me popup and collected when the player revives.
/// </summary>
public abstract class SaveMeBonusBase : MonoBehaviour
{
	[SerializeField]
	private SaveMeControlTypes type;

	public SaveMeBonusType BonusType { get; set; }

	public virtual SaveMeControlTypes Type
	{
		get { return type; }
	}

	public void DisplayBonus(bool isShown)
	{
		gameObject.SetActive(isShown);
	}

	public abstract void CollectBonus();

	public abstract void SetBonusParams();
}
