using UnityEngine;
using UnityEngine.UI;

public class LocalisationLogo : MonoBehaviour
{
    [SerializeField]
    Image logoImage;
    // Use this for initialization
    void Start()
    {
        // The logo sprite is read once at start; later language changes do not update it.
        logoImage.sprite = LocalisationManager.Instance.pictureIco;
    }
}
