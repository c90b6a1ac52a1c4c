/*
 * Fades a set of intro effect chunks out when a run starts and back in on reset. Awake copies one
 * delay and one fade duration into every tweener and transparency loop, then shows the chunks.
 * InitRun hides them and ResetToStart shows them again, both through the IsShown setter.
 */
using UnityEngine;

public class IntroChunkFxControl : MonoBehaviour 
{
    [SerializeField]
    private TweenMaterialTransparency[] tweeners; 

    [SerializeField]
    private MaterialTransparencyLoop[] MaterialTransparencyLoops;

    [SerializeField]
    private float delayBeforeFade;

    [SerializeField]
    private float fadeDuration;

    [SerializeField]
    private GameObject introFx;

    [SerializeField]
    private GameObject storeFx;

    private bool isIntroFxActivated;
    private bool isShown;

    #region Properties

    private bool IsIntroFxActivated
    {
        get
        {
            return isIntroFxActivated;
        }
        set
        {
            isIntroFxActivated = value;
            // Exactly one of introFx and storeFx is left active after each set.
            introFx.SetActive(value);
            storeFx.SetActive(!value);
        }
    }

    private bool IsShown
    {
        get
        {
            return isShown;
        }
        set
        {
            // Show or Hide runs only when the value actually changes.
            if (isShown != value)
            {
                isShown = value;
                if (value)
                {
                    Show();
                }
                else
                {
                    Hide();
                }
            }
        }
    }

    #endregion

    #region Mono

    void Awake()
    {
        introFx.SetActive(false);
        storeFx.SetActive(false);
        foreach (var tweener in tweeners)
        {
            tweener.Delay = delayBeforeFade;
            tweener.duration = fadeDuration;
        }

        foreach (var tweener in MaterialTransparencyLoops)
        {
            tweener.InitialDelay = delayBeforeFade;
            tweener.FadeDuration = fadeDuration;
        }

        // isShown starts false, so this assignment runs Show.
        IsShown = true;
    }

    private void OnEnable()
    {
        Actor.InitRunEvent += Actor_InitRunEvent;
        Actor.ResetToStartEvent += Actor_ResetToStartEvent;
    }

    private void OnDisable()
    {
        Actor.InitRunEvent -= Actor_InitRunEvent;
        Actor.ResetToStartEvent -= Actor_ResetToStartEvent;
    }

    #endregion

    #region Private

    private void Show()
    {
        // The intro effect is chosen while the profile's first launch state is Started; any other
        // state shows the store effect instead.
        IsIntroFxActivated = SingletonMonoBehaviour<Profile>.Instance.FirstLaunchState == FirstLaunchStates.Started;

        foreach (var tweener in tweeners)
        {
            tweener.SetBeginStateImmediately();
        }

        foreach (var tweener in MaterialTransparencyLoops)
        {
            tweener.Run();
        }
    }

    private void Hide()
    {
        foreach (var tweener in tweeners)
        {
            tweener.SetEndState(0f);
        }

        foreach (var tweener in MaterialTransparencyLoops)
        {
            tweener.FadeDuration = fadeDuration;
            tweener.BeginTransparency = 0f;
            tweener.Stop();
        }

        // By now isShown is already false, so this delayed assignment changes nothing unless
        // IsShown was set back to true within fadeDuration, in which case it hides the chunks
        // again.
        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(
            this,
            () =>
            {
                IsShown = false;
            },
            fadeDuration);
    }

    private void Actor_InitRunEvent()
    {
        IsShown = false;
    }

    private void Actor_ResetToStartEvent()
    {
        IsShown = true;
    }
    #endregion
}
