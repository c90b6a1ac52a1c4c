using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every screen and popup that UIManager opens. Opening goes through UIManager.MoveFront,
/// which puts the current window on the back-stack (closing it when asked) and makes this one
/// current; Close reopens the window under this one.
/// </summary>
public abstract class BaseUI : MonoBehaviour
{
	/// <summary>
	/// The screens that show the navigation bar, with the localisation key of the bar's title, as
	/// lines "screen,titleKey".
	/// </summary>
	private const string NAVIGATION_BAR_SCREENS_PATH = "UI/NavigationBarScreens";

	private static Dictionary<UIScreens, string> navigationBarTitles;

	public UIScreens ID;

	public Action<BaseUI> OnOpen;
	public Action<BaseUI> OnClose;

	private static BaseUI updating;

	private bool isClosing;
	private BaseUI closedPreWindow;

	public bool IsShow
	{
		get { return gameObject.activeSelf && !isClosing; }
	}

	public bool showNavigationBar
	{
		get { return NavigationBarTitles.ContainsKey(ID); }
	}

	private static Dictionary<UIScreens, string> NavigationBarTitles
	{
		get
		{
			if (navigationBarTitles == null)
			{
				navigationBarTitles = new Dictionary<UIScreens, string>();
				var table = Resources.Load<TextAsset>(NAVIGATION_BAR_SCREENS_PATH);
				foreach (var line in table.text.Split('\n'))
				{
					string[] fields = CSVReader.SplitCsvLine(line);
					UIScreens screen;
					if (fields.Length == 2 && Enum.TryParse(fields[0], out screen))
					{
						navigationBarTitles[screen] = fields[1];
					}
				}
			}
			return navigationBarTitles;
		}
	}

	/// <summary>
	/// The window is shown and updated before MoveFront puts the one it replaces on the back-stack, so that a window
	/// whose update resets the stack (the map) still leaves that entry for OpenPreScreen's RemoveAtStack.
	/// </summary>
	public virtual void Open(bool isClosePreScreen = false)
	{
		if (updating != null)
		{
			// Opened by another window's update (the map's held-over notice): it opens over that window once it is open.
			UIManager.Instance.StartCoroutine(OpenNextFrame(isClosePreScreen));
			return;
		}
		closedPreWindow = isClosePreScreen ? UIManager.Instance.CurrentScreen : null;
		isClosing = false;
		gameObject.SetActive(true);
		updating = this;
		try
		{
			UpdateUI();
		}
		finally
		{
			updating = null;
		}
		UIManager.Instance.MoveFront(this, isClosePreScreen);
		if (OnOpen != null)
		{
			OnOpen(this);
		}
	}

	private IEnumerator OpenNextFrame(bool isClosePreScreen)
	{
		yield return null;
		Open(isClosePreScreen);
	}

	public virtual void Close()
	{
		UIManager.Instance.OpenPreScreen();
	}

	/// <summary>
	/// Hides this window at the end of the frame, so that what a screen's own close does after this (HeroesUI scrolls its
	/// carousel back) still reaches its parts; with isSetCurrent the window under it becomes current again without being
	/// reopened, and shown again when this one's opening had closed it. Closed behind the current window (a dialog whose
	/// answer opened another), it only leaves the back-stack and the current window stays.
	/// </summary>
	public virtual void CloseAndNoOpenPreWind(bool isSetCurrent = true)
	{
		isClosing = true;
		UIManager.Instance.StartCoroutine(HideAtEndOfFrame());
		UIManager.Remove(this);
		if (isSetCurrent && UIManager.Instance.CurrentScreen != this)
		{
			UIManager.mPreWindowStack.Remove(this);
			UIManager.Instance.screens.Remove(ID);
		}
		else if (isSetCurrent)
		{
			BaseUI preWindow = UIManager.Instance.GetPreWindow();
			UIManager.Instance.CurrentScreen = preWindow;
			if (preWindow != null && preWindow == closedPreWindow && preWindow != this)
			{
				preWindow.isClosing = false;
				preWindow.gameObject.SetActive(true);
			}
		}
		if (OnClose != null)
		{
			OnClose(this);
		}
	}

	private IEnumerator HideAtEndOfFrame()
	{
		yield return new WaitForEndOfFrame();
		if (isClosing)
		{
			isClosing = false;
			gameObject.SetActive(false);
		}
	}

	public abstract void UpdateUI();

	public virtual void OnEnable()
	{
	}

	public virtual void OnDisable()
	{
	}

	public virtual string GetNavigationbarTitle()
	{
		string titleKey;
		NavigationBarTitles.TryGetValue(ID, out titleKey);
		return LocalisationManager.Instance.GetTextByKey(titleKey);
	}
}
