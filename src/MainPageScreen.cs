/*
 * A screen whose assigned button, once clicked, calls the inherited Close method.
 */
using UnityEngine;

/// <summary>
/// 主界面
/// </summary>
public class MainPageScreen : BaseUI {

    [SerializeField]
    public GameObject button;

    void Start()
    {
        // Plain assignment replaces any click handler set earlier on this button.
        UIEventListener.Get(button).onClick = this.OnClick;
    }

    public override void UpdateUI()
    {
    }

    void OnClick(GameObject go)
    {
        Close();
    }
}
