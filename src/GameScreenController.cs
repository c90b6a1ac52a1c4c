/*
 * Keeps the in-run HUD counters for score, coins and gems in step with the static Profile events.
 * OnEnable subscribes handlers to the profile change events, to the Dash and AirStrike activation
 * notifications, to the multikill and dash-destroy events and to the coin counter's own change
 * event, then resets the counters. OnDisable removes the same set of subscriptions. Score bounces
 * on abilities and kills, and coins bounce whenever the coin counter reports a new value.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameScreenController : MonoBehaviour
{
    [SerializeField]
    Text coinsText;

    [SerializeField]
    Image coinsIcon;

    [SerializeField]
    DynamicCounter scoreCounter;

    [SerializeField]
    DynamicCounter coinsCounter;

    [SerializeField]
    DynamicCounter gemsCounter;

    [SerializeField]
    TweenScale scoreBounce;

    [SerializeField]
    TweenScale coinsBounce;

    [SerializeField]
    GameObject firstFinalChunkConfettiRoot;

    [SerializeField]
    GameObject secondFinalChunkConfettiRoot;

    void OnEnable()
    {
        // The notification name is the prefix plus the enum name, and OnDisable must build the
        // identical string for Remove to match it.
        NotificationCenter.Add("OnActivated_" + AbilityType.Dash,     BounceScore);
        NotificationCenter.Add("OnActivated_" + AbilityType.AirStrike, BounceScore);

        Profile.OnCurrentCoinsChanged    += HandleCurrentCoinsChangedEvent;
        Profile.OnGemsChanged            += Handler_Profile_OnGemsChanged;
        Profile.OnCurrentScoreChanged    += HandleCurrentScoreChangedEvent;

        ExplosiveLevelComponent.OnMultikillEvent += BounceScore;
        LevelComponentObstacle.OnDestroyedInDash+=BounceScore;

        coinsCounter.OnCounterValueChanged += BounceCoins;

        // This runs on every enable, so re-enabling zeroes score and coins and reloads gems from
        // the profile, passing true where the change handlers pass false.
        RunStarted();
    }

    void BounceScore()
    {
        // Snapping to the begin state first lets a trigger that arrives mid-bounce restart the
        // bounce from the start.
        scoreBounce.SetBeginStateImmediately();
        scoreBounce.SetEndState(0f, null);
    }

    void BounceCoins()
    {
        coinsBounce.SetBeginStateImmediately();
        coinsBounce.SetEndState(0f, null);
    }

    void OnDisable()
    {
        // Each subscription made in OnEnable is removed here, so the static events stop holding a
        // reference to a disabled controller.
        Profile.OnCurrentCoinsChanged        -= HandleCurrentCoinsChangedEvent;
        Profile.OnGemsChanged                -= Handler_Profile_OnGemsChanged;
        Profile.OnCurrentScoreChanged        -= HandleCurrentScoreChangedEvent;
        NotificationCenter.Remove("OnActivated_" + AbilityType.Dash, BounceScore);
        NotificationCenter.Remove("OnActivated_" + AbilityType.AirStrike, BounceScore);

        ExplosiveLevelComponent.OnMultikillEvent -= BounceScore;
        LevelComponentObstacle.OnDestroyedInDash-=BounceScore;

        coinsCounter.OnCounterValueChanged -= BounceCoins;
    }


    void RunStarted()
    {
        scoreCounter.SetValue(0, true);
        coinsCounter.SetValue(0, true);
        gemsCounter.SetValue(Profile.Instance.Gems, true);
    }

    void Handler_Profile_OnGemsChanged()
    {
        gemsCounter.SetValue(Profile.Instance.Gems, false);
    }

    void HandleCurrentCoinsChangedEvent()
    {
        coinsCounter.SetValue(Profile.Instance.CurrentCoins, false);
    }

    void HandleCurrentScoreChangedEvent()
    {
        scoreCounter.SetValue(Profile.Instance.CurrentScore, false);
    }
}
