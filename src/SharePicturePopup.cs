/*
 * A popup that previews the last screenshot with a share message, then shares or dismisses it.
 * Open fills in the text and picture and plays the scale, alpha and rotation tweens. Both share
 * buttons share through the screenshot manager and then close. Closing resets the tweens, so the
 * next Open plays them from the start.
 */
using UnityEngine;
using UnityEngine.UI;
public class SharePicturePopup : BaseUI
{
    [SerializeField]
    private Text msgText;
    [SerializeField]
    private GameObject CHShareButton;
    [SerializeField]
    private GameObject ENShareButton;
    [SerializeField]
    private GameObject CloseButton;
    [SerializeField]
    private Image SharePicture;
    [SerializeField]
    private GameObject BGImage;
    [SerializeField]
    private GameObject ButtonContent;
    [SerializeField]
    private UITweenScale ScaleTween;
    [SerializeField]
    private TweenAlpha AlphaTween;
    [SerializeField]
    private UITweenRotation RotationTween;

    void Start()
    {
        // Handlers are assigned with =, replacing any earlier click handler on these buttons.
        UIEventListener.Get(CHShareButton).onClick = OnPictureShare;
        UIEventListener.Get(ENShareButton).onClick = OnPictureShare;
        UIEventListener.Get(CloseButton).onClick = OnCloseWindow;
    }

    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);
        // Only the English share button is shown; the other one stays hidden.
        ENShareButton.SetActive(true);
        CHShareButton.SetActive(false);
        msgText.text = SingletonMonoBehaviour<DRAROLIXScreenShotManager>.Instance.GetShareMsg();
        // The sprite covers the whole last screenshot texture and has a centred pivot.
        Sprite tempSprite = Sprite.Create(proCore.lastScreenShotTexture, new Rect(0, 0, proCore.lastScreenShotTexture.width, proCore.lastScreenShotTexture.height), new Vector2(0.5f, 0.5f));
        SharePicture.sprite = tempSprite;
        ScaleTween.Play(true);
        AlphaTween.Play(true);
        RotationTween.Play(true);
    }
    void OnCloseWindow(GameObject obj)
    {
        CloseWindow();
    }
    void OnPictureShare(GameObject obj)
    {
        SingletonMonoBehaviour<DRAROLIXScreenShotManager>.Instance.SharePhoto();
        CloseWindow();
    }

    void CloseWindow()
    {
        CloseAndNoOpenPreWind();
        ScaleTween.ResetToBeginning();
        AlphaTween.ResetToBeginning();
        RotationTween.ResetToBeginning();
    }

    public override void UpdateUI()
    {
    }
}
