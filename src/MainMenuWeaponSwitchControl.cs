/*
 * Drives the weapon carousel on the main menu. Start builds scrollOrder from a configured list of
 * weapon names plus the inspector entries. Left and right buttons, horizontal swipes and scroll-to
 * requests all set gunGradeAddition and call SwitchWeapon. SwitchWeapon slides both character
 * roots out along z, and when that tween ends it updates CurrentGunID, the scroll snap and the
 * arrow buttons, then slides the roots back in from the opposite side.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI.Extensions;

// 客户端的主界面
public class MainMenuWeaponSwitchControl: MonoBehaviour
{
	/// <summary>
	/// Z distance both roots travel on the way out; it is also the unit that scales the hide
	/// duration in SwitchWeapon.
	/// </summary>
	private const float ANIMATION_OFFSET = 4.1f;

	private string paginationDot = "pagination_dot";
	private string paginationDotBig = "pagination_dot_big";

	readonly List<string> gunsOrder = new List<string>(new[]
	{
		"BuddyGun",
		"M16",
		"Shotgun",
		"PirateCannon",
		"Railgun",
		"Chicken",
		"Rifle",
		"Stick",
        "Rambo"
	});

	[SerializeField]
	private HorizontalScrollSnap horizontalScrollSnap;

	/// <summary>
	/// Filled in the inspector, then replaced in Start by the merged order; SetRambo may remove an
	/// entry from it.
	/// </summary>
	[SerializeField]
	public List<GunID> scrollOrder;

	[SerializeField]
	private float switchTime = 0.075f;

	[SerializeField]
	private UnityEngine.UI.Button scrollLeftButton;

	[SerializeField]
	private UnityEngine.UI.Button scrollRightButton;

	[SerializeField]
	private HeroesUI heroesUI;

	[SerializeField]
	private float scrollAreaTopOffset;

	[SerializeField]
	private float scrollAreaBottomOffset;

	/// <summary>
	/// The touch that last caused a switch. Move events from that same touch are ignored, so one
	/// drag changes the weapon only once, and button scrolls reset it to null.
	/// </summary>
	private TouchInfo lastTouchToChange;

	private int gunNumber;
	/// <summary>
	/// Signed step applied to gunNumber when a hide tween finishes: -1 for left, +1 for right, or a
	/// wider jump set by ScrollToGun.
	/// </summary>
	private int gunGradeAddition;

	private bool scrollDisabled = false;

	[SerializeField]
	private HeroesUI MParnt;

	/// <summary>
	/// Blocks only swipe switching; ScrollLeft and ScrollRight do not check it.
	/// </summary>
	public bool ScrollDisabled
	{
		get
		{
			return scrollDisabled;
		}
		set
		{
			scrollDisabled = value;
		}
	}

	public float SwitchTime
	{
		get
		{
			return switchTime;
		}

		set
		{
			switchTime = value;
		}
	}

	void OnEnable()
	{
		heroesUI.OnOpen += OnOpen;
		heroesUI.OnClose += OnClose;

		// 这里会出现GC
		BuyPushManager.Instance.switchControl = this;

		UIManager.Instance.ScrollToLastSelectedWeaponEvent += ScrollToLastSelectedWeapon;
	}

	void OnDisable()
	{
		heroesUI.OnOpen -= OnOpen;
		heroesUI.OnClose -= OnClose;

		UIManager.Instance.ScrollToLastSelectedWeaponEvent -= ScrollToLastSelectedWeapon;
	}

	// Use this for initialization
	void Start()
    {
		// The order must be built before UpdateScrollButtons reads its first and last entries.
		ChangeGunsOrder();
        UpdateScrollButtons();

		UIEventListener.Get(scrollLeftButton.gameObject).onClick += ScrollLeft;
		UIEventListener.Get(scrollRightButton.gameObject).onClick += ScrollRight;
    }

	public void OnOpen(BaseUI ui)
	{
		UpdateScrollButtons();
	}

	public void OnClose(BaseUI ui)
	{
		
	}

	private void ChangeGunsOrder()
	{
		List<string> listToAdd = SwrveCustomResourceManager.GetTList(SwrveCustomResourceManager.GUN_GENERAL_RES_KEY, SwrveCustomResourceManager.GUNS_ORDER_KEY, gunsOrder);
		List<GunID> temp = new List<GunID>();
			
		foreach(string name in listToAdd)
		{
			// A name that matches no GunID member exactly is skipped rather than making Enum.Parse
			// throw; duplicate names are kept as they come.
			if (Enum.IsDefined(typeof(GunID), name))
			{
				temp.Add((GunID)Enum.Parse(typeof(GunID), name));
			}
		}

		// Inspector entries missing from the configured list are appended in their own order, e.g.
		// names [Rambo] and scrollOrder [BuddyGun, Rambo] give [Rambo, BuddyGun].
		foreach (GunID name in scrollOrder)
		{
			if (!temp.Contains(name))
			{
				temp.Add(name);
			}
		}

		scrollOrder = temp;
	}

	private void HandleOnScreenChanged(UIScreenIDEnum currScreen)
	{
		// Only these four screens trigger a realignment; any other screen leaves the carousel
		// where it is.
		if (currScreen == UIScreenIDEnum.PauseMenu || 
			currScreen == UIScreenIDEnum.Store || 
			currScreen == UIScreenIDEnum.Map || 
			currScreen == UIScreenIDEnum.GameOver)
		{
			ScrollToLastSelectedWeapon();
		}
	}

	void ScrollToLastSelectedWeapon()
	{
        // Skips the switch when the carousel already shows the last selected gun.
        if (GunViewController.Instance.LastSelectedGun != GunViewController.Instance.CurrentGunID)
        {
            ScrollToGun(GunViewController.Instance.LastSelectedGun);
        }
	}

	public void ScrollToComingSoonWeapon()
	{
		// Falls back to BuddyGun when no gun in ShootingGuns is marked coming soon; otherwise the
		// first marked gun wins.
		GunID targetGun = GunID.BuddyGun;
		foreach (ShootingGun gun in GunViewController.Instance.ShootingGuns)
		{
			if (gun.IsComingSoonGun)
			{
				targetGun = gun.GunId;

				break;
			}
		}

		ScrollToGun(targetGun);
	}

	/// <summary>
	/// Both indices are found in the loop first, then a single switch is started by their signed
	/// difference.
	/// </summary>
	private void ScrollToGun(GunID targetGun)
	{
		var gunNum = 0;
		var lastSelectedGunNum = 0;
		for (int i = 0; i < scrollOrder.Count; i++)
		{
			if (scrollOrder[i] == GunViewController.Instance.CurrentGunID)
			{
				gunNum = i;
			}

			if (scrollOrder[i] == targetGun)
			{
				lastSelectedGunNum = i;
			}
		}

		// Example: current gun at index 1 and target at index 4 give +3. The 0.01 multiplier makes
		// both tweens last a hundredth of the usual time and also skips the scroll snap sync.
		gunGradeAddition = lastSelectedGunNum - gunNum;
		SwitchWeapon(true, -1, 0.01f);
	}

	public void ScrollRight(GameObject obj)
	{
		if (MParnt != null && MParnt.LockSceneOperation)
		{
			return;
		}

		gunGradeAddition = 1;
		// Clearing lastTouchToChange lets the touch in progress switch again after a button
		// scroll.
		lastTouchToChange = null;

		if (UIManager.Instance.CurrentScreen != null)
		{
			DlogManager.CurrentSceneName = string.Format("{0}-{1}", UIManager.Instance.CurrentScreen.ID, GunViewController.Instance.CurrentGunID + 1);
			DlogManager.DlogButtonOnClick(string.Format("{0}{1}.{2}", UIManager.Instance.CurrentScreen.ID, GunViewController.Instance.CurrentGunID, DlogManager.CLICK_RIGHT));
		}

		SwitchWeapon();
	}

	public void ScrollLeft(GameObject obj)
	{
		if (MParnt != null && MParnt.LockSceneOperation)
		{
			return;
		}

		gunGradeAddition = -1;
		lastTouchToChange = null;

		if (UIManager.Instance.CurrentScreen != null)
		{
			DlogManager.CurrentSceneName = string.Format("{0}-{1}", UIManager.Instance.CurrentScreen.ID, GunViewController.Instance.CurrentGunID - 1);
			DlogManager.DlogButtonOnClick(string.Format("{0}{1}.{2}", UIManager.Instance.CurrentScreen.ID, GunViewController.Instance.CurrentGunID, DlogManager.CLICK_LEFT));
		}

		SwitchWeapon();
	}

	private bool isTouchInBounds(TouchInfo touch)
	{
		// Both the starting and the current y must lie strictly inside the band; e.g. with
		// Screen.height 1920, a top offset of 200 and a bottom offset of 300, y must be between
		// 300 and 1720.
		return touch.startPosition.y > scrollAreaBottomOffset &&
		touch.startPosition.y < Screen.height - scrollAreaTopOffset &&

		touch.position.y > scrollAreaBottomOffset &&
		touch.position.y < Screen.height - scrollAreaTopOffset;
	}

	private void HandleTouchMoveEvent(TouchInfo touch)
	{
		// Ignores repeat events from the touch that already switched, as well as disabled or
		// locked scrolling.
		if (lastTouchToChange == touch ||
		    scrollDisabled ||
		    (MParnt != null && MParnt.LockSceneOperation))
		{
			return;
		}

		Vector2 diff = touch.position - touch.startPosition;

		// The horizontal drag must pass 100 units. A drag toward positive x shows the previous
		// gun, and a drag the other way shows the next one.
		if (Mathf.Abs(diff.x) > 100)
		{
			if (diff.x > 100)
			{
				if (UIManager.Instance.CurrentScreen != null)
				{
					DlogManager.DlogButtonOnClick(string.Format("{0}{1}.{2}", UIManager.Instance.CurrentScreen.ID, GunViewController.Instance.CurrentGunID, DlogManager.SCROLL_LEFT));
					DlogManager.CurrentSceneName = string.Format("{0}-{1}", UIManager.Instance.CurrentScreen.ID, GunViewController.Instance.CurrentGunID - 1);
				}
				gunGradeAddition = -1;

			} else if (diff.x < 100)
			{
				gunGradeAddition = 1;
				if (UIManager.Instance.CurrentScreen != null)
				{
					DlogManager.DlogButtonOnClick(string.Format("{0}{1}.{2}", UIManager.Instance.CurrentScreen.ID, GunViewController.Instance.CurrentGunID, DlogManager.SCROLL_RIGHT));
					DlogManager.CurrentSceneName = string.Format("{0}-{1}", UIManager.Instance.CurrentScreen.ID, GunViewController.Instance.CurrentGunID + 1);
				}
			}

			// Remembered so further move events from this same touch do nothing.
			lastTouchToChange = touch;
			SwitchWeapon();
		}
	}

    private void UpdateScrollButtons()
    {
        // Hides the left arrow on the first entry and the right arrow on the last; with a single
        // entry only the first branch runs. scrollOrder must not be empty, or the index throws.
        if (GunViewController.Instance.CurrentGunID == scrollOrder[0])
        {
            scrollLeftButton.gameObject.SetActive(false);
            scrollRightButton.gameObject.SetActive(true);
        }
        else if (GunViewController.Instance.CurrentGunID == scrollOrder[scrollOrder.Count - 1])
        {
            scrollLeftButton.gameObject.SetActive(true);
            scrollRightButton.gameObject.SetActive(false);
        }
        else
        {
            scrollLeftButton.gameObject.SetActive(true);
            scrollRightButton.gameObject.SetActive(true);
        }
    }
    
    public int GetGunNumber()
    {
        return scrollOrder.IndexOf(GunViewController.Instance.LastSelectedGun);
    }

    public void SwitchWeapon(bool isOrdData = true, int number = -1, float animationSpeedMultiplier = 1)
    {
        gunNumber = scrollOrder.IndexOf(GunViewController.Instance.CurrentGunID);
		if (!isOrdData) // 有来自服务器发送的请求
		{
			if (gunNumber == number)
			{
				return;
			}
			// Only the direction toward number drives the animation; the finished tween then jumps
			// straight to number.
			gunGradeAddition = (gunNumber > number)? -1:1;
		}

        GameObject buddyRoot = Actor.Instance.switchCharactersRoot;

        // Refuses to step left from index 0 or right from the last index; in those cases nothing
        // plays and the gun stays.
        if (gunNumber != 0 || gunGradeAddition > 0)
        {
            if (gunNumber != scrollOrder.Count - 1 || gunGradeAddition < 0)
			{
                float zOffset;

                SoundsManager.Play("ChangeCharacter");

                if (gunGradeAddition < 0)
                {
                    zOffset = ANIMATION_OFFSET;
                }
                else
                {
                    zOffset = -ANIMATION_OFFSET;
                }


				// Duration scales with the distance still to travel. Moving right from z 0 it is
				// switchTime, but from z -2.05 it halves to 0.0375 with the default switchTime.
				float newZOffset = Mathf.Abs(zOffset - buddyRoot.transform.localPosition.z);
				TweenPosition tpHide = TweenPosition.SetPosition(Intro.Instance.Root, new Vector3(0, 0, zOffset), switchTime * (newZOffset) / ANIMATION_OFFSET * animationSpeedMultiplier);
				TweenPosition.SetPosition(buddyRoot, new Vector3(0, 0, zOffset), switchTime * (newZOffset) / ANIMATION_OFFSET * animationSpeedMultiplier);
                // Runs when the hide tween ends. gunGradeAddition is read here, so a switch
                // requested before then changes the step used.
                tpHide.SetOnFinishedDelegate((ITweener a) =>
                {
                    // Both roots jump to the opposite side so the new gun slides in from there.
                    buddyRoot.transform.position = new Vector3(0, 0, -zOffset);
                    Intro.Instance.Root.transform.position = new Vector3(Intro.Instance.Root.transform.position.x, Intro.Instance.Root.transform.position.y, -zOffset);

					if (isOrdData)
					{
						if (number == -1)
						{
							gunNumber += gunGradeAddition;
						}
						else
						{
							gunNumber = number;
						}

                        // Jumps made by ScrollToGun pass 0.01 and skip this sync with the scroll
                        // snap.
                        if (horizontalScrollSnap != null && animationSpeedMultiplier != 0.01f)
						{
							horizontalScrollSnap.SetCurrentNumber(gunNumber, false);
						}
					}
					else
					{
						gunNumber = number;
					}
					
					// CurrentGunID is set before UpdateScrollButtons so the arrows reflect the new
					// gun.
					GunViewController.Instance.CurrentGunID = scrollOrder[gunNumber];
                    UpdateScrollButtons();

                    tpHide.SetOnFinishedDelegate(null);
                    // The show tweens bring both roots back to z 0 over switchTime times the
                    // multiplier, whatever distance remains.
                    TweenPosition tpShow = TweenPosition.SetPosition(Intro.Instance.Root, new Vector3(0, 0, 0), switchTime * animationSpeedMultiplier);
                    TweenPosition.SetPosition(buddyRoot, new Vector3(0, 0, 0), switchTime * animationSpeedMultiplier);
                    tpShow.SetOnFinishedDelegate(delegate(ITweener a)
                    {
                        tpShow.SetOnFinishedDelegate(null);
                    });
                });
            }
        }
    }


}
