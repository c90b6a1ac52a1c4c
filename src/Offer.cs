using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An offer on the game-over and result screens. Choosing it in Proposal runs its action: a gift gives its
/// rewards and waits out its timer, an advertisement plays a video, the Facebook offers log in or invite.
/// </summary>
public class Offer : MonoBehaviour
{
	public static event Action<bool> OnVideoAdFinishAchion;
	public static event Action<OfferReward> OnApplyOfferRewardEvent;

	[SerializeField]
	private OfferType offerType;
	[SerializeField]
	private string offerIcon;
	[SerializeField]
	private bool isUseTimer;
	[SerializeField]
	private float timerMinutes;

	private OfferState currentState = OfferState.Proposal;
	private OfferTimer offerTimer;

	public OfferType OfferType
	{
		get { return offerType; }
	}

	public string OfferIcon
	{
		get { return offerIcon; }
	}

	public bool IsUseTimer
	{
		get { return isUseTimer; }
	}

	public OfferTimer OfferTimer
	{
		get { return offerTimer; }
	}

	public bool IsValid
	{
		get { return currentState == OfferState.Proposal; }
	}

	public OfferState CurrentState
	{
		get { return currentState; }
		set
		{
			if (currentState != value)
			{
				currentState = value;
				SingletonMonoBehaviour<OfferManager>.Instance.FireOfferChangeState(this);
			}
		}
	}

	/// <summary>
	/// Called once the offer's data is set: a timed offer gets its timer and is waiting while it runs.
	/// </summary>
	public void Init()
	{
		if (isUseTimer)
		{
			offerTimer = gameObject.AddComponent<OfferTimer>();
			if (offerTimer.LeftTime > TimeSpan.Zero)
			{
				currentState = OfferState.Timer;
			}
		}
	}

	private void Update()
	{
		if (currentState == OfferState.Timer && offerTimer != null && offerTimer.LeftTime == TimeSpan.Zero)
		{
			CurrentState = OfferState.Proposal;
		}
	}

	public virtual void ChooseOffer()
	{
		if (currentState != OfferState.Proposal)
		{
			return;
		}
		switch (offerType)
		{
		case OfferType.Gift:
			ApplyRewards();
			if (isUseTimer)
			{
				offerTimer.StartTimer(TimeSpan.FromMinutes(timerMinutes));
				CurrentState = OfferState.Timer;
			}
			else
			{
				CurrentState = OfferState.Win;
			}
			break;
		case OfferType.Advertisement:
			SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished += HandleVideoAdFinished;
			SingletonMonoBehaviour<FyberManager>.Instance.ShowVideoAd(VideoRequestFrom.Offer);
			break;
		case OfferType.FacebookLogin:
			FacebookManager.Login(false);
			break;
		case OfferType.FacebookInvite:
			UIManager.Get(UIScreens.FriendInvitGiftPopup).Open(false);
			break;
		}
	}

	public void Reset()
	{
		if (offerTimer != null)
		{
			offerTimer.StopTimer();
		}
		CurrentState = OfferState.Proposal;
	}

	/// <summary>
	/// The offer was won elsewhere (a watched video, sent invites): its rewards are given.
	/// </summary>
	public void Win()
	{
		if (currentState == OfferState.Proposal)
		{
			ApplyRewards();
			CurrentState = OfferState.Win;
		}
	}

	private void ApplyRewards()
	{
		List<OfferReward> rewards = SwrveCustomResourceManager.OfferRewardsByType(offerType.ToString(),
			new List<OfferReward> { new OfferRewardCurrency(100f, InGameCurrencyType.Coins, 1) });
		foreach (OfferReward reward in rewards)
		{
			reward.ApplyReward();
			if (OnApplyOfferRewardEvent != null)
			{
				OnApplyOfferRewardEvent(reward);
			}
		}
	}

	private void HandleVideoAdFinished(bool finished)
	{
		SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished -= HandleVideoAdFinished;
		if (OnVideoAdFinishAchion != null)
		{
			OnVideoAdFinishAchion(finished);
		}
	}
}
