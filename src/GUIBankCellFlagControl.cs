/*
 * Shows a colored flag with a label over a bank cell. UpdateForShopItem picks one hint per item,
 * and SetTimer adds a red flag with a countdown. Update refreshes the countdown about once a
 * second and hides the whole object once the end time passes.
 */
using System;
using UnityEngine;

public class GUIBankCellFlagControl : GUIControl {
	private const string BEST_VALUE = "gui.shopitem.hints.bestvalue";
	private const string MOST_POPULAR = "gui.shopitem.hints.mostpopular";
	private const string ONE_TIME_OFFER = "gui.shopitem.hints.onetimeoffer";
	private const string FREE = "gui.shopitem.hints.free";

	[SerializeField]
	private GameObject redFlag;
	[SerializeField]
	private GameObject blueFlag;
	[SerializeField]
	private GameObject greenFlag;
	[SerializeField]
	private tk2dTextMesh label;

	private DateTime discountEndTime;
	private float lastUpdateTime;
	private bool isTimerActive;

	public bool IsFlagActive {
		get {
			return label.gameObject.activeSelf;
		}
	}

	private void Awake() {
		Reset();
	}

	private void Update() {
		if (isTimerActive && lastUpdateTime + 1f < Time.time) {
			UpdateTimer();
		}
	}


	public void UpdateForShopItem(ShopItem item) {
		Reset();
		// The checks are ordered, so an item that is both best value and most popular shows only
		// best value. The free case reads e.g. "20% " followed by the localized free text.
		if (item.IsBestValue) {
			blueFlag.SetActive(true);
			label.text = BEST_VALUE;
		} else if (item.IsMostPopular) {
			blueFlag.SetActive(true);
			label.text = MOST_POPULAR;
		} else if (item.DefaultFreeAmount > 0) {
			greenFlag.SetActive(true);
			label.text = item.DefaultFreeAmount.ToString() + "% " + LocalisationManager.Instance.GetTextByKey(FREE);
		} else {
			label.gameObject.SetActive(false);
		}
	}

	public void SetTimer(DateTime endDate) {
		discountEndTime = endDate;
		isTimerActive = true;
		redFlag.SetActive(true);
	}

	public void Reset() {
		redFlag.SetActive(false);
		blueFlag.SetActive(false);
		greenFlag.SetActive(false);
		label.gameObject.SetActive(true);
		isTimerActive = false;
	}

	private void UpdateTimer() {
		lastUpdateTime = Time.time;
		// The end time is compared with UtcNow, so it must be given in UTC. Zero days, hours or
		// minutes are dropped: 1 day, 0 hours, 3 minutes and 5 seconds gives "1d 3m 5s".
		if (discountEndTime.CompareTo(DateTime.UtcNow) > 0){
			TimeSpan time = discountEndTime.Subtract(DateTime.UtcNow);
			string days = time.Days > 0 ? time.Days + "d " : string.Empty;
			string hours = time.Hours > 0 ? time.Hours + "h " : string.Empty;
			string min = time.Minutes > 0 ? time.Minutes + "m " : string.Empty;
			string sec = time.Seconds + "s";
			label.text = days + hours + min + sec;
		} else {
			gameObject.SetActive(false);
		}
	}
}
