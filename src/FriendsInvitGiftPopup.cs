/*
 * Invite popup that shows a Rambo hero model through its own camera and plays a looping firing
 * effect while open. Open records whether the third-person camera was enabled, forces it on, and
 * picks the Facebook or WeChat invite button from GameVersionController. It then spawns a camera
 * rig with the hero under it. PlayEffect reschedules itself through the Scheduler, and
 * OnCloseWindow cancels those callbacks before closing. CloseAndNoOpenPreWind restores the camera
 * flag and destroys the spawned rig.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class FriendsInvitGiftPopup : BaseUI
{
    [SerializeField]private GameObject CloseButton;
    [SerializeField]private GameObject EnInviteButton;
    [SerializeField]private GameObject ChInviteButton;
    [SerializeField] private GameObject HideOBJ;
    [SerializeField]private Text txtChangeColor;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(ChInviteButton).onClick = OnInviteButtonClicked;
        UIEventListener.Get(EnInviteButton).onClick = OnInviteButtonClicked;
        UIEventListener.Get(CloseButton).onClick = OnCloseWindow;
    }

    [SerializeField]
    private GameObject CurrentCameraPrefab;
    [SerializeField]
    private GameObject HeroModel;
    [SerializeField]
    private GameObject HeroAnimation;
    GameObject RewardCameraObject;

    /// <summary>
    /// Saved in Open and written back on close, so the popup leaves the third-person camera as it
    /// found it.
    /// </summary>
    private bool isStartCameraEnabled;

    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);

        isStartCameraEnabled = SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.GetCamera().enabled;
        SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.GetCamera().enabled = true;
        ChInviteButton.SetActive(LLParseManagerOURS.Instance.GameVersionController());
        EnInviteButton.SetActive(!LLParseManagerOURS.Instance.GameVersionController());
        // HideOBJ is shown only while the Rambo gun is unbought, and the text colour follows it:
        // orange when shown, dark grey otherwise.
        HideOBJ.SetActive(!SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(GunID.Rambo).IsBought);
        txtChangeColor.color = HideOBJ.activeInHierarchy ? new Color(1f, 0.475f, 0.074f, 1f) : new Color(0.196f, 0.196f, 0.196f, 1);
        
        RewardCameraObject = GameObject.Instantiate(CurrentCameraPrefab);
        Camera camera = RewardCameraObject.GetComponentInChildren<Camera>();
        camera.fieldOfView = 50;
        GameObject obj = GameObject.Instantiate(HeroModel);
        // The hero is parented to the spawned camera with a fixed local pose and moved onto the
        // camera's layer, so destroying RewardCameraObject removes it too.
        obj.transform.parent = camera.gameObject.transform;
        obj.transform.localPosition = new Vector3(-1.44f, -1.130542f, -1.709686f);
        obj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 103.1f, 0f));
        Utils.SetLayer(obj, camera.gameObject.gameObject);
        // PlayEffect and OnCloseWindow use the rig through RamboRig casts, so HeroModel must carry
        // a RamboRig or those calls throw.
        currentRig = obj.GetComponent<BuddyRig>();
        PlayEffect();
    }

    private BuddyRig currentRig;

    public readonly int StartScaleHash = Animator.StringToHash("StartScale");
    public readonly int StartFastScaleHash = Animator.StringToHash("StartFastScale");
    public readonly int StartScaleNodeUnlockHash = Animator.StringToHash("StartScaleNodeUnlock");

    private void PlayEffect()
    {   
        currentRig.SetIdleFXState(false);
        (currentRig as RamboRig).SwitchShellsEffect(false);
        (currentRig as RamboRig).HideMinigunSmoke();
        // One cycle: at 1.4 s the shells effect, Rambo_1 audio and idle FX start; at 5 s they stop
        // and smoke shows; 2.8 s later PlayEffect runs again, so each loop lasts 7.8 s. The
        // 0*Time.timeScale term is always zero, which leaves the fixed delays.
        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate
        {
             (currentRig as RamboRig).SwitchShellsEffect(true);
            SingletonMonoBehaviour<MusicManager>.Instance.PlayAudioWithKey("Rambo_1");
            currentRig.SetIdleFXState(true);
            
        }, 0*Time.timeScale+1.4f);
        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate
        {
            currentRig.SetIdleFXState(false);
            (currentRig as RamboRig).SwitchShellsEffect(false);
            (currentRig as RamboRig).ShowMinigunSmoke();
            SingletonMonoBehaviour<MusicManager>.Instance.StopAudioWithKey("Rambo_1");
            SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate
            {
                PlayEffect();
               
            }, 0*Time.timeScale+2.8f);
           
        }, 0*Time.timeScale+5f);
    }

    public override void UpdateUI()
    {

    }

    private void OnInviteButtonClicked(GameObject obj)
    {
        // The popup closes before the connectivity check, so the invite flow or the offline dialog
        // appears after the popup is gone.
        OnCloseWindow(null);
        Debug.LogError("----------------OnCloseWindow----------------");
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            UIManager.Instance.OpenDialog("gui.DialogPopup.content", "gui.DialogPopup.title", "gui.button.ok", null, DialogMood.Common, DialogType.other);
            return;
        }
        else
        {
            if (!LLParseManagerOURS.Instance.GameVersionController())
            {
                DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, "Click Facebook Invit");
                FacebookManager.AppInivte();
            }
            else
            {
                DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, "Click Wechat Invit");
                if (SkyNet.isInstalledWeChat())
                {
                    SkyNet.OnWeChatInvite();
                }
                else
                {
                    // Without WeChat installed, a dialog opens carrying the actions
                    // UIRelationshipMaintenance holds for this popup's ID.
                    List<System.Action<BaseUI>> actions = UIRelationshipMaintenance.GetEventByUI(ID, true);
                    UIManager.Instance.OpenDialog("gui.ShareApp.install", "gui.DialogPopup.title", "gui.button.ok", null,
                        DialogMood.Common, DialogType.other,actions);

                }

            }
            
        }
    }

    private void OnCloseWindow(GameObject obj)
    {
        // Cancels every pending PlayEffect callback for this popup, so the loop stops before the
        // rig is destroyed.
        SingletonMonoBehaviour<Scheduler>.Instance.UnscheduleAllMethodForTarget(this);
        currentRig.SetIdleFXState(false);
        (currentRig as RamboRig).SwitchShellsEffect(false);
        
        this.CloseAndNoOpenPreWind();
    }

    public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
    {
        // Restores the camera flag captured in Open before the base close, then destroys the rig
        // built there.
        SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.GetCamera().enabled = isStartCameraEnabled;
        base.CloseAndNoOpenPreWind(isSetCurrent);
        Destroy(RewardCameraObject);
    }

}
