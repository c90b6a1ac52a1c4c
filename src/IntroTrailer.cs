/*
 * Plays the intro trailer and then hands over to the buffer scene. Start fires the PlayTrailer
 * trigger on both animators and starts the background music. Each frame, until the trailer is
 * marked played, the intro animator's layer 0 normalized time drives every transparency group; at
 * the end the played flag is persisted and the buffer scene loads from a coroutine. Separately,
 * any active touch skips once: music fades, the buffer scene loads and the watch counter is
 * incremented.
 */
using System;
using System.Collections;
using System.Linq;

using UnityEngine;

/// <summary>
/// Controller for the intro trailer on main scene.
/// </summary>
public class IntroTrailer : MonoBehaviour {
    private const float MUSIC_FADE_TIME = 0.5f;

    [SerializeField]
    private TransparencyGroup[] groups;
    [SerializeField]
    private FxContainer[] fxContainers;
    [SerializeField]
    private Animator introAnimator;
    [SerializeField]
    private Animator cameraAnimator;

    /// <summary>
    /// Written only through IsIntroPlayed, so that setting it also updates the stored counters.
    /// </summary>
    private bool isIntroPlayed;
    /// <summary>
    /// Latch that keeps the skip branch from running more than once.
    /// </summary>
    private bool isIntroSkipped;

    /// <summary>
    /// The one hash triggers both animators, so both controllers need a trigger named PlayTrailer.
    /// </summary>
    private readonly int PlayTrailerHash = Animator.StringToHash("PlayTrailer");

    private const string INTRO_STORY = "IntroStory";

    private bool IsIntroPlayed {
        get {
            return this.isIntroPlayed;
        }

        set {
            this.isIntroPlayed = value;
            // Setting true increments IntroScenePlayed and raises IntroSceneWasPlayedNow; Update
            // guards the call so this happens once per trailer.
            if (value) {
                var currentWatchedTimes = CustomPlayerPrefs.GetInt(PrefsNames.IntroScenePlayed);
                CustomPlayerPrefs.SetInt(PrefsNames.IntroScenePlayed, ++currentWatchedTimes);
                CustomPlayerPrefs.SetBool(PrefsNames.IntroSceneWasPlayedNow, true);                
            }
        }
    }

    #region Unity_Messages
    private void Start() {
        this.introAnimator.SetTrigger(this.PlayTrailerHash);
        this.cameraAnimator.SetTrigger(this.PlayTrailerHash);

        SoundsManager.PlayMusic("BackgroundTheme");        
    }

    private void Update() {
        if (!this.IsIntroPlayed) {
            var normTime = this.introAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime;
            foreach (var item in this.groups) {
                item.SetTransparency(normTime);
            }

            // Completion means normalized time has reached 1: at 0.98 checkValue is 0.02 and play
            // continues, at 1.0 it is 0 and the trailer is marked played.
            var checkValue = 1 - normTime;
            if (checkValue < float.Epsilon) {
                this.IsIntroPlayed = true;
                StartCoroutine(this.IntroTrailerCoroutine());
            }
        }

        // This check does not depend on IsIntroPlayed, so a touch after the trailer has finished
        // still runs the skip branch as long as no skip happened before.
        if (!this.isIntroSkipped) {
            // Only touches still in progress count; ended or canceled touches are ignored.
            var touchCount = Input.touches.Count((x) => (x.phase != TouchPhase.Ended) && (x.phase != TouchPhase.Canceled));
            if (touchCount > 0) {
                this.isIntroSkipped = true;
                SoundsManager.StopMusic(MUSIC_FADE_TIME);
                SceneLoadingManager.Instance.LoadSceneById(SceneLoadingManager.Instance.BufferSceneId);
                // The skip path counts a viewing but, unlike the IsIntroPlayed setter, leaves
                // IntroSceneWasPlayedNow unchanged.
                var currentWatchedTimes = CustomPlayerPrefs.GetInt(PrefsNames.IntroScenePlayed);
                CustomPlayerPrefs.SetInt(PrefsNames.IntroScenePlayed, ++currentWatchedTimes);
            }
        }
    }
    #endregion

    #region Coroutines
    private IEnumerator IntroTrailerCoroutine() {
        // Uses the two-argument LoadSceneById with false, while the skip path uses the
        // one-argument overload.
        SceneLoadingManager.Instance.LoadSceneById(SceneLoadingManager.Instance.BufferSceneId, false);
        yield return null;
    }
    #endregion

    #region Private_Methods
    private void PlayFx(int id) {
        var fx = this.GetFxById(id);
        // An id with no matching container is ignored.
        if (fx != null) {
            fx.ResetFX();
        }
    }

    private GameObject GetFxById(int id) {
        // Linear scan where the first container with a matching id wins.
        foreach (var item in this.fxContainers) {
            if (item.Id == id) {
                return item.Fx;
            }
        }

        return null;
    }

    private void PlaySoundEffect(string id) {
		SoundsManager.Play(id);
    }
    #endregion

    [System.Serializable]
    private class TransparencyGroup {
        [SerializeField]
        private MeshRenderer[] planes;
        [SerializeField]
        private AnimationCurve transparencyCurve;

        /// <summary>
        /// Built lazily from Renderer.material, which gives each renderer its own material
        /// instance, so fades don't touch the shared assets.
        /// </summary>
        private Material[] planesMaterials;

        public void SetTransparency(float animationNormilizedTime) {
            if (this.planesMaterials == null) {
                this.Initialize();
            }

            // The curve maps trailer progress to a transparency value; a linear 0 to 1 curve gives
            // 0.5 halfway through.
            var value = this.transparencyCurve.Evaluate(animationNormilizedTime);
            for (int i = 0; i < this.planesMaterials.Length; i++) {
                // Both property names are checked so shaders exposing either one are driven;
                // materials with neither are left unchanged.
                if (this.planesMaterials[i].HasProperty("_MainTexTransparency")) {
                    this.planesMaterials[i].SetFloat("_MainTexTransparency", value);
                }
                if (this.planesMaterials[i].HasProperty("_Transparency")) {
                    this.planesMaterials[i].SetFloat("_Transparency", value);
                }
            }
        }

        private void Initialize() {
            this.planesMaterials = new Material[this.planes.Length];
            for (int i = 0; i < this.planes.Length; i++) {
                this.planesMaterials[i] = this.planes[i].material;
            }
        }
    }

    [System.Serializable]
    private struct FxContainer {
        [SerializeField]
        private GameObject fx;
        [SerializeField]
        private int id;

        public GameObject Fx {
            get {
                return this.fx;
            }
        }

        public int Id {
            get {
                return this.id;
            }
        }
    }
}
