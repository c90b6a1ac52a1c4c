/*
 * Shows the current weapon's localized name and colours the background and label by whether the
 * weapon is bought. While isTimerActive is set, Update calls UpdateTimer at most once a second.
 * Once discountEndTime has passed, UpdateTimer calls UpdateState, which re-applies the colours and
 * switches the timer off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OutfitNameWithHeader : MonoBehaviour
{

    [SerializeField]
    private Image background;
    [SerializeField]
    private Text outfitName;

    [SerializeField]
    private Color defaultLabelColor;
    [SerializeField]
    private Color ownedLabelColor;


    [SerializeField]
    private Color defaultColor;
    [SerializeField]
    private Color discountColor;
    [SerializeField]
    private Color ownedColor;


    [SerializeField]
    private Color headerDiscountColor;
    [SerializeField]
    private Color headerOwnedColor;
    [SerializeField]
    private GameObject outfitNameRoot;

	private DateTime discountEndTime;

	private float lastUpdateTime;

	private bool isTimerActive;

	void Update()
	{
		// lastUpdateTime is stamped inside UpdateTimer, so this fires once per elapsed second
		// rather than every frame.
		if (isTimerActive && lastUpdateTime + 1f < Time.time)
		{
			UpdateTimer();
		}
	}
    
    public void UpdateState()
    {
        outfitNameRoot.SetActive(true);

		GunViewController gvc = GunViewController.Instance;
		Gun gun = gvc.CurrentWeapon;

		outfitName.text = LocalisationManager.Instance.GetTextByKey(gun.GunName);

		isTimerActive = false;
		if (gun.IsBought)
        {
            background.color = ownedColor;
            outfitName.color = ownedLabelColor;
        }
        else
        {
            background.color = defaultColor;
            outfitName.color = defaultLabelColor;
        }
    }

	private void UpdateTimer()
	{
		lastUpdateTime = Time.time;
		if (discountEndTime.CompareTo(DateTime.UtcNow) > 0)
		{
			TimeSpan longTime = discountEndTime.Subtract(DateTime.UtcNow);
		}
		else
		{
			UpdateState();
		}
	}
}
