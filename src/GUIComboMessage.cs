/*
 * A pooled popup that ShowMessage starts by setting its text, target transform and duration.
 * During the first showTime fraction of the duration it scales and moves from its origin to the
 * target. It then holds through the idleTime fraction, after which it fades both text meshes and
 * drifts outward. Once the elapsed time passes the duration, it returns itself to the pool.
 */
using UnityEngine;

public class GUIComboMessage : MonoBehaviour
{
    [SerializeField]
    tk2dTextMesh message;
    [SerializeField]
    tk2dTextMesh shadow;
    [SerializeField]
    Color shadowDefaultColor;
    [SerializeField]
    Color messageDefaultColor;
    [SerializeField]
    float showTime = 0.5f;
    [SerializeField]
    float idleTime = 0.2f;
    [SerializeField]
    AnimationCurve scaleTransformCurve; 

    Transform targetTransform;
    float duration;
    float currentTime;
    Transform cachedTransform;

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

    void Update()
    {
        if (duration >= currentTime)
        {
            currentTime += Time.deltaTime;
            if (currentTime < duration * showTime)
            {
                CachedTransform.localScale = Mathf.Lerp(0f, 1f, scaleTransformCurve.Evaluate(currentTime / (duration * showTime))) * targetTransform.localScale;
                CachedTransform.localPosition = Vector3.Lerp(Vector3.zero, targetTransform.localPosition, currentTime / (duration * showTime));
            }
            else
            {
                // With duration 3.5, showTime 0.5 and idleTime 0.2, the fade starts at 2.45 s and
                // lasts d = 1.05 s, so k falls from 1 to 0 at 3.5 s.
                float t = currentTime - duration * (showTime + idleTime);
                float d = duration * (1 - showTime - idleTime);

                if (t > 0)
                {
                    float k = 1 - t / d;

                    message.color = new Color(messageDefaultColor.r, messageDefaultColor.g, messageDefaultColor.b, messageDefaultColor.a * k);
                    shadow.color = new Color(shadowDefaultColor.r, shadowDefaultColor.g, shadowDefaultColor.b, shadowDefaultColor.a * k);

                    // At k = 0 the popup reaches twice the target's local position.
                    CachedTransform.localPosition = Vector3.Lerp(targetTransform.localPosition, targetTransform.localPosition * 2, 1f - k);
                }
            }
        }
        else
        {
            ObjectPoolHelper.ReturnToPool(gameObject);
        }
    }

    public void ShowMessage(string _message, Transform _transform, float _duration)
    {
        message.text = shadow.text = _message;
        targetTransform = _transform;
        duration = _duration;

        // Resetting the time lets a reused pooled instance replay from the start, and the colors
        // are restored because the previous run left them faded.
        currentTime = 0;

        shadow.color = shadowDefaultColor;
        message.color = messageDefaultColor;
    }
}
