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
                // Look up the popup in the loaded scenes, including an inactive (hidden) one.
                instance = FindObjectOfType<ShieldUIPopup>(true);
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
