using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Intro scene logo.
/// </summary>
public class NewSplashLoader : MonoBehaviour {
    /// <summary>
    /// The trailer is chosen while the stored watch count is below this value, so only on the first
    /// launch.
    /// </summary>
    private const int NUMBER_TO_SHOW_INTRO_SCENE = 1;

    private const float FADE_ANIMATION_DURATION = 0.5f;

    [SerializeField]
    private bool needshowNextScene;

    /// <summary>
    /// Splash screen sprite.
    /// </summary>
    private Image splashSprite;

    /// <summary>
    /// Non async splash screen tween color animation.
    /// </summary>
    private UITweenColor spriteTweenColor;

    public static event Action SplashIntroFadeOut;

    /// <summary>
    /// Adjusts the fade.
    /// </summary>
    private UITweenColor SpriteTweenColor {
        get {
            return this.spriteTweenColor ?? (this.spriteTweenColor = this.gameObject.GetComponent<UITweenColor>());
        }
    }

    private void Start() {
        // In the main scene OnSceneLoaded is not called from Start.
        if (Application.loadedLevelName != "MainNew") {
            this.OnSceneLoaded();
        }
    }

    /// <summary>
    /// Called when loading is finished.
    /// </summary>
    private void OnSceneLoaded() {
        if (this.needshowNextScene) {
            StartCoroutine(this.LoadNewSceneCoroutine());
        } else {
            // Clears the just-played flag when this splash goes straight to the main flow.
            CustomPlayerPrefs.SetBool(PrefsNames.IntroSceneWasPlayedNow, false);
            StartCoroutine(this.MainSceneCoroutineAfterLoading());
        }
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    private void OnDisable() {
        // reason for that is, that we are use async logo when we take scene from buffer, not when we are loading new one without buffer   
        if (this.splashSprite != null) {
            // The sprite is unloaded only when no next scene follows.
            if (!needshowNextScene) {
                Resources.UnloadAsset(this.splashSprite);
            }

            this.splashSprite = null;
        }
    }

    private bool IsIntroPrevScene() {
        return CustomPlayerPrefs.GetBool(PrefsNames.IntroSceneWasPlayedNow);
    }

    /// <summary>
    /// Loads trailer.
    /// </summary>
    private IEnumerator LoadNewSceneCoroutine() {
        var showIntro = CustomPlayerPrefs.GetInt(PrefsNames.IntroScenePlayed) < NUMBER_TO_SHOW_INTRO_SCENE;
        var nextSceneId = showIntro ? SceneLoadingManager.Instance.IntroSceneId : SceneLoadingManager.Instance.BufferSceneId;

        // The flag records whether the intro is shown on this launch.
        CustomPlayerPrefs.SetBool(PrefsNames.IntroSceneWasPlayedNow, showIntro);        

        yield return null;
        SceneLoadingManager.Instance.LoadSceneById(nextSceneId);
    }

    /// <summary>
    /// Waits unit will load all scene textures, fade logo, and calls init event.
    /// </summary>
    private IEnumerator MainSceneCoroutineAfterLoading() {
        // Waits until the texture collection has no pending loads before the logo fades.
        while (tmTextureCollectionPlatform.CollectionWaitingForLoadCount > 0) {
            yield return null;
        }

        yield return new WaitForSeconds(1.5f);
        this.SpriteTweenColor.to = new Color(1, 1, 1, 0);
        this.spriteTweenColor.duration = 0.2f;
        this.SpriteTweenColor.AddOnFinished(() => {
            SendEventActionFadeOut();
            this.DrawingObjectsSetActive(false);
            this.RemoveSplashSprite();
        });
        // The fade-out event is raised here directly as well as in the tween callback.
        SendEventActionFadeOut();
        this.DrawingObjectsSetActive(false);
        this.RemoveSplashSprite();

        // Destroying the object ends this coroutine, so nothing after it in this method runs.
        Destroy(this.gameObject);
    }

    private void SendEventActionFadeOut() {
        if (SplashIntroFadeOut != null) {
            SplashIntroFadeOut();
        }
    }

    private void RemoveSplashSprite() {
        Destroy(this);
    }

    private void DrawingObjectsSetActive(bool isActive) {
        this.gameObject.SetActive(isActive);
    }
}
