using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Intro scene logo.
/// </summary>
public class SplashLoader : MonoBehaviour {
    private const int NUMBER_TO_SHOW_INTRO_SCENE = 1;

    private const float FADE_ANIMATION_DURATION = 0.5f;

    /// <summary>
    /// Non async splash screen tween color animation.
    /// </summary>
    [SerializeField]
    private UITweenColor spriteTweenColor;

    [SerializeField]
    private bool needshowNextScene;
    [SerializeField]
    private bool useGUIDimention;

    public static event Action SplashIntroFadeOut;

    private void Start() {
        // In the scene named Main, Start does not call OnSceneLoaded.
        if (Application.loadedLevelName != "Main") {
            this.OnSceneLoaded();
        }
    }

    /// <summary>
    /// Called when loading is finished.
    /// </summary>
    private void OnSceneLoaded() {
        if (needshowNextScene) {
            StartCoroutine(this.LoadNewSceneCoroutine());
        } else {
            // fix for disabling intro scene in some cases (e.g. after first tutorial boss level, when it's oreder changed)
            CustomPlayerPrefs.SetBool(PrefsNames.IntroSceneWasPlayedNow, false);
            StartCoroutine(this.MainSceneCoroutineAfterLoading());
        }
    }

    /// <summary>
    /// Loads trailer.
    /// </summary>
    private IEnumerator LoadNewSceneCoroutine() {
        // The stored watch count is 0 on first launch, so the trailer is chosen; after that the
        // buffer scene is.
        var showIntro = CustomPlayerPrefs.GetInt(PrefsNames.IntroScenePlayed) < NUMBER_TO_SHOW_INTRO_SCENE;
        var nextSceneId = showIntro ? SceneLoadingManager.Instance.IntroSceneId : SceneLoadingManager.Instance.BufferSceneId;

        CustomPlayerPrefs.SetBool(PrefsNames.IntroSceneWasPlayedNow, showIntro);
        // Short delay so the flag is written before the scene switch starts.
        yield return new WaitForSeconds(0.1f);
        SceneLoadingManager.Instance.LoadSceneById(nextSceneId);
    }

    /// <summary>
    /// Waits unit will load all scene textures, fade logo, and calls init event.
    /// </summary>
    private IEnumerator MainSceneCoroutineAfterLoading() {
        // Holds the fade signal until every queued texture has loaded, then adds a fixed 1.5 s
        // pause.
        while (tmTextureCollectionPlatform.CollectionWaitingForLoadCount > 0) {
            yield return null;
        }

        yield return new WaitForSeconds(1.5f);
        this.SendEventActionFadeOut();
    }

    private void SendEventActionFadeOut() {
        if (SplashIntroFadeOut != null) {
            SplashIntroFadeOut();
        }
    }

    private void DrawingObjectsSetActive(bool isActive) {
        this.gameObject.SetActive(isActive);
    }
}
