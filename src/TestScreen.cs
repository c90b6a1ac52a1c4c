/*
 * A screen with no UI updates whose button's click handlers are replaced by an empty one on start.
 */
using UnityEngine;

public class TestScreen : BaseUI
{
    [SerializeField]
    public GameObject button;

    void Start()
    {
        UIEventListener.Get(button).onClick = OnClick;
    }

    void OnClick(GameObject go)
    {

    }

    public override void UpdateUI()
    {

    }
}
