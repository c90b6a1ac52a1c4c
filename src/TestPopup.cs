/*
 * A dialog popup in yes/no or OK form. OpenYesNo and OpenOK open it, fill in the title, content
 * and labels, show the matching buttons and mood, then store the callback. A click closes the
 * popup through Answer and passes the result to that callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestPopup : BaseUI {
    public Text title, content, yesLabel, noLabel, okLabel;
    public GameObject[] moods;
    public GameObject okBtn, yesBtn, noBtn;
    public GameObject DialogBtn;
    public System.Action<bool> mOnClickDelegate;

    public override void UpdateUI()
    {
    }
    void Start () {
        // The OK button answers true, the same as Yes. DialogBtn opens a placeholder notice
        // dialog.
        UIEventListener.Get(okBtn.gameObject).onClick = OnokBtnClick;
        UIEventListener.Get(DialogBtn.gameObject).onClick = OnDialogBtnClick;
	}

    private void OnokBtnClick(GameObject go)
    {
        OnClickYesBtn();
    }
    private void OnDialogBtnClick(GameObject go)
    {
        UIManager.Instance.OpenDialog("敬请期待！", "提示", "OK", null, DialogMood.Common, DialogType.other, null);
    }


    /// <summary>
    /// Yes Click Callback
    /// </summary>
    public void OnClickYesBtn()
    {
        Answer(true);
    }

    /// <summary>
    /// Closing never reopens the previous window.
    /// </summary>
    public override void Close()
    {
		CloseAndNoOpenPreWind();
    }

    /// <summary>
    /// No Click Callback
    /// </summary>
    public void OnClickNoBtn()
    {
        Answer(false);
    }

    private void Answer(bool answer)
    {
        // Cleared before the close so a second click cannot run the callback again, and a
        // callback that opens this popup again keeps its new callback.
        System.Action<bool> callback = mOnClickDelegate;
        mOnClickDelegate = null;
        Close();
        if (callback != null)
        {
            callback(answer);
        }
    }

    /// <summary>
    /// Open a confirm dialog
    /// </summary>
	public void OpenYesNo(string content, string title = "", string yesLabel = "是", string noLabel = "否", System.Action<bool> callback = null,DialogMood mood = DialogMood.Common)
    {
        Open();
        this.title.text = title;
        this.content.text = content;
        this.yesLabel.text = yesLabel;
        this.noLabel.text = noLabel;
        okBtn.SetActive(false);
        yesBtn.SetActive(true);
        noBtn.SetActive(true);
        // All mood objects are hidden, then the one at the mood's integer value is shown. moods
        // needs an entry for every value passed, or the indexer throws.
        if (moods.Length > 0)
        {
            for (int i = 0; i < moods.Length; i++)
            {
                moods[i].SetActive(false);
            }
            moods[(int)mood].SetActive(true);
        }
        // The callback is replaced on every open. A null callback means a click only closes the
        // popup.
        mOnClickDelegate = callback;
    }
    /// <summary>
    /// Open a Tips
    /// </summary>
	public void OpenOK(string content, string title = "", string btnLabel = "确定", System.Action<bool> callback = null,DialogMood mood = DialogMood.Common)
    {
        Open();
        this.title.text = title;
        this.content.text = content;
        this.okLabel.text = btnLabel;
        okBtn.SetActive(true);
        yesBtn.SetActive(false);
        noBtn.SetActive(false);
        if (moods.Length > 0)
        {
            for (int i = 0; i < moods.Length; i++)
            {
                moods[i].SetActive(false);
            }
            moods[(int)mood].SetActive(true);
        }
        mOnClickDelegate = callback;
    }
    /// <summary>
    /// Maps Common, Happy and Dizzy to animation names and returns null for any other mood.
    /// </summary>
    private static string GetAnimName(DialogMood mood)
    {
        switch (mood)
        {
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
