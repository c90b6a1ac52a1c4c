using UnityEngine;
/// <summary>
/// A toggle that shows or hides this object.
/// </summary>
public class ShieldUIPopup : MonoBehaviour
{

    private static ShieldUIPopup instance;
    public static ShieldUIPopup Instance
    {
        get
        {
            if (null == instance)
            {
                // A MonoBehaviour made with new is not attached to a GameObject, so gameObject is
                // not usable on this fallback instance.
                instance = new ShieldUIPopup();
            }
            return instance;
        }
    }

    public void ShowShieldPopup()
    {
        gameObject.SetActive(true);
    }

    public void HideShieldPopup()
    {
        gameObject.SetActive(false);
    }
}
