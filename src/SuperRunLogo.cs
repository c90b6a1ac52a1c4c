/*
 * Singleton that fades a mesh logo in and out through its material's _Transparency property. Start
 * puts the localised picture texture on the serialized material, then caches the renderer's
 * material for the fades. Show enables the renderer and ramps transparency from 0 to 1 over
 * fadeTime; Hide ramps it from 1 to 0 and then clears the texture. Both return without effect
 * until Initialize has run and while the cached material has no texture, so after a Hide, Show
 * does nothing until a texture is assigned again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controller for main scene super run logo.
/// </summary>
public class SuperRunLogo : SingletonMonoBehaviour<SuperRunLogo> {
    [SerializeField]
    [ResourceLink]
    public AssetLink logoLink;
    
    [SerializeField]
    private Material material;
    /// <summary>
    /// Taken from Renderer.material, so writes here affect only this renderer's instance.
    /// </summary>
    private Material logoMaterial;
    private Color[] meshColors;
    [SerializeField]
    private float fadeTime = 0.5f;


    [Button]
    public string Button = "Show";
    
    protected override void Awake() {
        base .Awake();
    }
    
    private void Start() {
        // The texture is assigned before Initialize caches the renderer's material.
        this.material.mainTexture = LocalisationManager.Instance.pictureIco.texture;
        this.Initialize();
    }
    
    /// <summary>
    /// Init component.
    /// </summary>
    public void Initialize() {
        var meshRenderer = this.GetComponent<MeshRenderer>();
        this.logoMaterial = meshRenderer.material;
    }
    
    /// <summary>
    /// Show logo.
    /// </summary>
    public void Show() {
        if ((this.logoMaterial != null) && (this.logoMaterial.mainTexture != null)) {
            var meshRenderer = this.GetComponent<MeshRenderer>();
            meshRenderer.enabled = true;
            // Running coroutines are not stopped, so a Show during a Hide runs both fades at once,
            // each writing the same property.
            StartCoroutine(this.ShowCoroutine());
        }
    }

    /// <summary>
    /// Hides logo.
    /// </summary>
    public void Hide() {
        if ((this.logoMaterial != null) && (this.logoMaterial.mainTexture != null)) {
            StartCoroutine(this.HideCoroutine());
        }
    }

    private IEnumerator ShowCoroutine() {
        var currentTime = 0f;
        
        while (currentTime < this.fadeTime) {
            currentTime += Time.deltaTime;
            // With fadeTime 0.5 and frames of 0.1 seconds the values are 0.2, 0.4 and so on; the
            // last step can overshoot, for example 0.52 / 0.5 = 1.04.
            this.logoMaterial.SetFloat("_Transparency", currentTime / this.fadeTime);
            yield return null;
        }

        yield return null;
    }

    private IEnumerator HideCoroutine() {
        var currentTime = 0f;

        while (currentTime < this.fadeTime) {
            currentTime += Time.deltaTime;
            this.logoMaterial.SetFloat("_Transparency", 1 - currentTime / this.fadeTime);
            yield return null;
        }

        yield return null;
        // Clearing the texture makes later Show and Hide calls return without effect until a
        // texture is assigned again.
        this.logoMaterial.mainTexture = null;
    }
}
