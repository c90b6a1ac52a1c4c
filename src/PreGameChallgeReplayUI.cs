/*
 * A screen that, when UpdateUI runs, waits perGameTime seconds of frame time, deactivates itself
 * and opens the game screen with the previous screen closed. Opening it hides the map decor, and
 * its OnOpen handler does nothing.
 */
using System.Collections;
using UnityEngine;

public class PreGameChallgeReplayUI : BaseUI
{
    [SerializeField]
    private float perGameTime = 2.0f;

    public override void OnEnable()
    {
        base.OnEnable();
        OnOpen += OpenThisScreen;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        OnOpen -= OpenThisScreen;
    }

    private void OpenThisScreen(BaseUI ui)
    {

    }

    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);
        SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ShowDecor(false);
    }

    public override void UpdateUI()
    {
        StartCoroutine(UpdateProgress());
    }

    /// <summary>
    /// Counts down by deltaTime each frame, so with 2 seconds at 60 frames per second it ends after
    /// about 120 frames.
    /// </summary>
    IEnumerator UpdateProgress()
    {
        float maxTime = perGameTime;
        while (maxTime > 0)
        {
            maxTime -= Time.deltaTime;
            yield return 0;
        }
        gameObject.SetActive(false);

        UIManager.Get(UIScreens.GameUI).Open(true);
    }
}
