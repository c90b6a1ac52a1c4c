/*
 * Drives the lobby intro display: it hides its root when a run starts and shows it again on reset,
 * and on each weapon change it shows the pack object set up for the current gun. A lobby sound for
 * that gun plays only while the current UI screen is HeroesUI, and stops on run start, on a weapon
 * change or on any other screen. Event handlers are attached in OnEnable and removed in OnDisable.
 */
using UnityEngine;

public class Intro : SingletonMonoBehaviour<Intro>
{
    [SerializeField]
    private GameObject root;

    [SerializeField]
    private IntroPackInfo[] packsInfo;

    [SerializeField]
    private GunBuyEffectControl gunBuyEffect;
   

    private GameObject currentPack;
    private bool isPackVisible;

    private string soundKey;
    private bool isSoundPlaying;

    #region Properties

    /// <summary>
    /// The setter calls PlaySound or StopSound only when the value changes, so repeated true
    /// assignments do not restart the sound.
    /// </summary>
    private bool IsSoundPlaying
    {
        get
        {
            return isSoundPlaying;
        }
        set
        {
            if (isSoundPlaying != value)
            {
                isSoundPlaying = value;
                if (value)
                {
                    PlaySound();
                }
                else
                {
                    StopSound();
                }
            }
        }
    }

    /// <summary>
    /// Unlike IsSoundPlaying, this reapplies SetActive to the current pack on every set, even when
    /// the value is unchanged.
    /// </summary>
    private bool IsPackVisible
    {
        get
        {
            return isPackVisible;
        }
        set
        {
            isPackVisible = value;
            if (currentPack != null)
            {
                currentPack.SetActive(isPackVisible);
            }
        }
    }

    public GameObject Root { get { return root; } }

    #endregion

    #region Mono

    private void OnEnable()
    {
        Actor.RunStartedEvent += Actor_RunStartedEventHandler;
        Actor.ResetToStartEvent += Actor_ResetToStartEventHandler;
        GunViewController.OnWeaponChanged += GunViewController_OnWeaponChanged;
        UIManager.Instance.OnScreenChanged += GUIScreenManager_OnScreenChanged;
    }

    private void OnDisable()
    {
        Actor.RunStartedEvent -= Actor_RunStartedEventHandler;
        Actor.ResetToStartEvent -= Actor_ResetToStartEventHandler;
        GunViewController.OnWeaponChanged -= GunViewController_OnWeaponChanged;
        // Guarded by a null check on UIManager.Instance, unlike the subscription in OnEnable.
        if (UIManager.Instance != null)
        {
            UIManager.Instance.OnScreenChanged -= GUIScreenManager_OnScreenChanged;
        }
    }

    #endregion

    #region Public

    private void OnSceneLoaded()
    {
        // Passes null as the previous gun; the handler reads the current weapon itself and never
        // uses the argument.
        GunViewController_OnWeaponChanged(null);
    }

    public void PlayGunBuyEffect()
    {
        gunBuyEffect.ShowOneTime();
    }

    #endregion

    #region Private

    private void Actor_RunStartedEventHandler()
    {
        Root.SetActive(false);
        IsSoundPlaying = false;
    }

    private void Actor_ResetToStartEventHandler()
    {
        // Only the root is shown again; sound stays off until a screen change or weapon change
        // turns it on.
        Root.SetActive(true);
    }

    private void GunViewController_OnWeaponChanged(ShootingGun previosGun)
    {
        var gunId = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.GunId;
        // Hiding first deactivates the previous gun's pack before currentPack is replaced.
        IsPackVisible = false;
        IsSoundPlaying = false;

        foreach (var info in packsInfo)
        {
            if (info.GunId == gunId)
            {
                currentPack = info.Pack;
                IsPackVisible = true;

                // Sound starts only when the current screen is HeroesUI, as decided in
                // TryToPlaySound.
                if(UIManager.Instance.CurrentScreen != null)
                {
                    TryToPlaySound(UIManager.Instance.CurrentScreen.ID);
                }
                break;
            }
        }
    }

    private void PlaySound()
    {
        if (SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon != null)
        {
            soundKey = SoundKeys.FX.GetLobbySoundKey(SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.GunId);

            if (!string.IsNullOrEmpty(soundKey))
            {
                SoundsManager.Play(soundKey);
            }
        }
    }

    private void StopSound()
    {
        // Uses the key saved by the last PlaySound; the key is never cleared, so a later stop
        // targets that same key.
        if (!string.IsNullOrEmpty(soundKey))
        {
            SoundsManager.Stop(soundKey);
        }
    }

    #endregion

    #region Nested types

    [System.Serializable]
    private struct IntroPackInfo
    {
        public GunID GunId;
        public GameObject Pack;
    }
    #endregion

    #region HUD events

    private void GUIScreenManager_OnScreenChanged(UIScreens screenId)
    {
        TryToPlaySound(screenId);
    }

    private void TryToPlaySound(UIScreens screenId)
    {
        if (screenId == UIScreens.HeroesUI)
        {
            IsSoundPlaying = true;
        }
        else
        {
            IsSoundPlaying = false;
        }
    }
    #endregion
}
