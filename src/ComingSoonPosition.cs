/*
 * Exposes this object's Transform through a property that looks it up once and reuses the stored
 * reference afterwards.
 */
using UnityEngine;

public class ComingSoonPosition : MonoBehaviour
{
    #region Fields

    private Transform cachedTransform;

    #endregion

    #region Properties

    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    #endregion
}
