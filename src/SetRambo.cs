/*
 * On its first frame, hides the Rambo image and drops Rambo from the carousel order when the
 * online setting flag is off, then removes itself.
 */
using UnityEngine;

public class SetRambo : MonoBehaviour
{
    public MainMenuWeaponSwitchControl mainMenuWeaponSwitchControl;
    public UnityEngine.UI.Image ramboImage;

    // Update is called once per frame
    void Update () 
    {
        if (!OnLineSetting.instance.IosSettingShow)
        {
            ramboImage.gameObject.SetActive(false);
            mainMenuWeaponSwitchControl.scrollOrder.Remove(GunID.Rambo);
        }
        Destroy(this);
    }
}
