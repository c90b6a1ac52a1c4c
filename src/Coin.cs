using System;
using UnityEngine;

/// <summary>
/// A coin on the track; running into it collects it.
/// </summary>
public class Coin : MonoBehaviour
{
	public static event Action<Coin> CoinHitEvent;

	[SerializeField]
	private CoinTypeControl.CoinType currentCoinType;

	public CoinTypeControl.CoinType CurrentCoinType
	{
		get { return currentCoinType; }
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.GetComponentInParent<Actor>() == null)
		{
			return;
		}

		gameObject.SetActive(false);
		if (CoinHitEvent != null)
		{
			CoinHitEvent(this);
		}
	}
}
