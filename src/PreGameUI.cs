/*
 * A pre-game screen that keeps coin and gem counters in sync with the profile and runs a countdown
 * bar each time it opens. The counters are set immediately when enabled and animate on later
 * profile changes. The countdown advances only while UIManager reports a pre-game and otherwise
 * holds. When it ends, the bar is made transparent and GameUI opens with this screen closed.
 */
using System.Collections;
using UnityEngine;

public class PreGameUI : BaseUI
{
    public static int CurrentZone { get; set; }

    [SerializeField]
    private DynamicCounter dynamicCounterGames;
    [SerializeField]
    private DynamicCounter dynamicCounterCoins;
    [SerializeField]
    private UnityEngine.UI.Image progressBar;
    [SerializeField]
    private float perGameTime = 4.0f;

    public override void OnEnable()
    {
        base.OnEnable();

        Profile.OnCoinsChanged += Profile_OnCoinsChanged;
        Profile.OnGemsChanged += Profile_OnGemsChanged;
        OnOpen += OpenThisScreen;

        // The gem total goes to dynamicCounterGames.
        UpdateCounter(dynamicCounterCoins, SingletonMonoBehaviour<Profile>.Instance.Coins, true);
        UpdateCounter(dynamicCounterGames, SingletonMonoBehaviour<Profile>.Instance.Gems, true);
    }

    public override void OnDisable()
    {
        base.OnDisable();

        Profile.OnCoinsChanged -= Profile_OnCoinsChanged;
        Profile.OnGemsChanged -= Profile_OnGemsChanged;
        OnOpen -= OpenThisScreen;
    }

    void UpdateCounter(DynamicCounter targetCounter, int newValue, bool immediately = false)
    {
        targetCounter.SetValue(newValue, immediately);
    }

    void Profile_OnCoinsChanged()
    {
        UpdateCounter(dynamicCounterCoins, SingletonMonoBehaviour<Profile>.Instance.Coins, false);
    }

    private void Profile_OnGemsChanged()
    {
        UpdateCounter(dynamicCounterGames, SingletonMonoBehaviour<Profile>.Instance.Gems, false);
    }

    private void OpenThisScreen(BaseUI ui)
    {
        StartCoroutine(UpdateProgress());
    }

    public override void UpdateUI()
    {
    }

    /// <summary>
    /// The width offset is -Screen.width times the elapsed fraction. With perGameTime 4 and 3
    /// seconds left, Lerp(1, 0, 0.75) is 0.25, so the size delta is a quarter of the screen width
    /// smaller than its anchors, growing to a full screen width at the end.
    /// </summary>
    IEnumerator UpdateProgress()
    {
        progressBar.color = new Color(1, 1, 1, 1);

        float maxTime = perGameTime;
        while (maxTime > 0)
        {
            if (UIManager.Instance.HasPreGame)
                maxTime -= Time.deltaTime;

            progressBar.rectTransform.sizeDelta = new Vector2(-Screen.width * Mathf.Lerp(1, 0, maxTime / perGameTime), progressBar.rectTransform.sizeDelta.y);
            yield return 0;
        }
        progressBar.color = new Color(1, 1, 1, 0);

        UIManager.Get(UIScreens.GameUI).Open(true);
    }
}
