/*
 * Each frame, turns a child mesh renderer off whenever any of its materials has a _Transparency of
 * 0.05 or less, and back on once all of its materials are above that.
 */
using UnityEngine;
using System.Collections.Generic;

public class IntroMeshRenderersController : MonoBehaviour 
{
    private const float MIN_VISIBLE_TRANSPARENCY = 0.05f;

    private int transparencyID;
    private List<MeshRenderer> renderers;

    #region Properties

    /// <summary>
    /// Built on first access and then cached, so children added later are not picked up. It relies
    /// on transparencyID from Awake, which runs before the first Update. Inactive children are
    /// included, and a renderer is kept only if every material has _Transparency; one with no
    /// materials passes, because the &amp;= starts from true.
    /// </summary>
    private List<MeshRenderer> Renderers
    {
        get
        {
            if (renderers == null)
            {
                renderers = new List<MeshRenderer>();
                var meshRenderers = GetComponentsInChildren<MeshRenderer>(true);
                foreach (var renderer in meshRenderers)
                {
                    bool isTargetRenderer = true;
                    foreach (var mat in renderer.materials)
                    {
                        isTargetRenderer &= mat.HasProperty(transparencyID); 
                    }

                    if(isTargetRenderer)
                    {
                        renderers.Add(renderer);
                    }
                }
            }
            return renderers;
        }
    }

    #endregion

    #region Mono

    private void Awake()
    {
        transparencyID = Shader.PropertyToID("_Transparency");
    }

    private void Update()
    {
        foreach (var renderer in Renderers)
        {
            UpdateMeshRendererState(renderer);
        }
    }

    #endregion

    #region Private

    private void UpdateMeshRendererState(MeshRenderer targetRenderer)
    {
        bool isMeshRendererVisible = true;
        foreach (var mat in targetRenderer.materials)
        {
            // Example: materials at 0.5 and 0.03 give false, so the renderer is disabled.
            isMeshRendererVisible &= mat.GetFloat(transparencyID) > MIN_VISIBLE_TRANSPARENCY;
        }

        targetRenderer.enabled = isMeshRendererVisible;
    }

    #endregion
}
