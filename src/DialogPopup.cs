/*
 * Shows a modal dialog in one of two layouts, yes/no or a single OK button, with localized title,
 * body and button texts, one visible mood object and a title icon chosen by dialog type. OpenYesNo
 * and OpenOK store the caller's callback. Every button goes through Answer, which closes the
 * dialog and reports true for yes or OK and false for no.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogPopup : BaseUI
{
    public Text title;
    public Text content;
    public Text yesLabel;
    public Text noLabel;
    public Text okLabel;
    public Image TitleImage;

    public GameObject[] moods;
    public DialogMood mood;
    public GameObject okBtn;
    public GameObject yesBtn;
    public GameObject noBtn;
    public Action<bool> mOnClickDelegate;

    private Sprite defaultTitle;
    /// <summary>
    /// Keeps the scene's title sprite so that dialogs of other types get it back after an energy
    /// dialog replaced it.
    /// </summary>
    private void Awake() {
        if (TitleImage != null) {
            defaultTitle = TitleImage.sprite;
        }
    }
    public override void UpdateUI() {

    }
    // Use this for initialization
    void Start() {
        // Handlers are assigned with =, which replaces any other onClick handler on these buttons.
        UIEventListener.Get(okBtn.gameObject).onClick = OnokBtnClick;
        UIEventListener.Get(yesBtn.gameObject).onClick = OnClickYesBtn;
        UIEventListener.Get(noBtn.gameObject).onClick = OnClickNoBtn;
    }

    void OnokBtnClick(GameObject go) {
        Answer(true);
    }
    /// <summary>
    /// Only the energy type has its own sprite; every other type gets the cached default.
    /// </summary>
    Sprite TitleSprite(DialogType type) {
        switch (type) {
            case DialogType.energy:
                return ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Task, "energy_03");
        }
        return defaultTitle;
    }

    public void OnClickYesBtn(GameObject go) {
        Answer(true);
    }
    public override void Close()
    {
        CloseAndNoOpenPreWind();
    }
    public void OnClickNoBtn(GameObject go) {
        Answer(false);
    }

    /// <summary>
    /// The callback is cleared before the close, so a callback that opens this dialog again keeps
    /// its new callback.
    /// </summary>
    private void Answer(bool answer) {
        Action<bool> callback = mOnClickDelegate;
        mOnClickDelegate = null;
        Close();
        if (callback != null) {
            callback(answer);
        }
    }

    public void OpenYesNo(string content, string title = "gui.DialogPopup.title", string yesLabel = "Yes", string noLabel = "No",
        Action<bool> callback = null, DialogMood mood = DialogMood.Common, DialogType type = DialogType.other) {
        // The dialog opens before its texts are filled. Every text argument, button labels
        // included, is treated as a localization key.
        Open(false);
        this.title.text = LocalisationManager.Instance.GetTextByKey(title); ;
        this.content.text = LocalisationManager.Instance.GetTextByKey(content);
        this.yesLabel.text = LocalisationManager.Instance.GetTextByKey(yesLabel);
        this.noLabel.text = LocalisationManager.Instance.GetTextByKey(noLabel);
        okBtn.SetActive(false);
        yesBtn.SetActive(true);
        noBtn.SetActive(true);


        // The DialogMood value indexes moods, so the array must follow the enum order; an empty
        // array skips mood display.
        if (moods.Length > 0) {
            for (int i = 0; i < moods.Length; i++) {
                moods[i].SetActive(false);
            }
            moods[(int)mood].SetActive(true);
        }

        // Replaces any unanswered callback from an earlier open, and that earlier callback is
        // never called.
        mOnClickDelegate = callback;
        if (TitleImage != null) {
            TitleImage.sprite = TitleSprite(type);
        }

    }

    /// <summary>
    /// Same as OpenYesNo but shows only the OK button, whose answer is always true.
    /// </summary>
    public void OpenOK(string content, string title = "gui.DialogPopup.title", string btnLabel = "OK",
        Action<bool> callback = null, DialogMood mood = DialogMood.Common, DialogType type = DialogType.other) {

        Open(false);
        this.title.text = LocalisationManager.Instance.GetTextByKey(title); ;
        this.content.text = LocalisationManager.Instance.GetTextByKey(content);
        okLabel.text = LocalisationManager.Instance.GetTextByKey(btnLabel);
        okBtn.SetActive(true);
        yesBtn.SetActive(false);
        noBtn.SetActive(false);

        if (moods.Length > 0) {
            for (int i = 0; i < moods.Length; i++) {
                moods[i].SetActive(false);
            }
            moods[(int)mood].SetActive(true);
        }

        mOnClickDelegate = callback;
        if (TitleImage != null) {
            TitleImage.sprite = TitleSprite(type);
        }
    }

    /// <summary>
    /// Maps a mood to an eye animation name and returns null for any unlisted value.
    /// </summary>
    private static string GetAnimName(DialogMood mood) {
        switch (mood) {
            case DialogMood.Common:
                return "EyeLook";
            case DialogMood.Happy:
                return "EyeLaugh";
            case DialogMood.Dizzy:
                return "EyeDizzy";
            default:
                return null;
        }
    }
}

public enum DialogMood
{
    Common,
    Happy,
    Dizzy,
};
