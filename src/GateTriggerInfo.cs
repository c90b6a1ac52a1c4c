/*
 * Marks a point on the map with a serialized zone number; the camera root collects these and
 * reports the zone of the last one it has passed.
 */
using UnityEngine;

public class GateTriggerInfo : MonoBehaviour
{
    #region Properties

    public int CurrentZone
    {
        get
        {
            return currentZone;
        }
    }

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

    #region Fields

    [SerializeField] private int currentZone;

    private Transform cachedTransform;

    #endregion
}
