/*
 * Daily-reward popup that sets GUIMapLevelsControllerNew's IsTimeToCollectReward flag while open
 * and clears it on close. Its button claims the day award through LLParseManagerOURS and then
 * closes the popup.
 */
using UnityEngine;

public class EveryAwardPopup : BaseUI {
    [SerializeField]
    private GameObject GetItButton;

    // Use this for initialization
    void Start()
    {
        // Plain assignment replaces any click handler already on the button instead of adding to
        // it.
        UIEventListener.Get(GetItButton).onClick = GetGems;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void GetGems(GameObject obj)
    {
        LLParseManagerOURS.Instance.GetDayAward();
        this.CloseAndNoOpenPreWind();
    }

    public override void UpdateUI()
    {

    }

    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);
        GUIMapLevelsControllerNew.Instance.IsTimeToCollectReward = true;
    }

    public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
    {
        base.CloseAndNoOpenPreWind(isSetCurrent);
        GUIMapLevelsControllerNew.Instance.IsTimeToCollectReward = false;
    }
}
