/*
 * Persistent object that turns off multi-touch and loads saved play data at start; on the first
 * SDK login it downloads that user's data.
 */
using UnityEngine;

/// <summary>
/// 登陆SDK
/// </summary>
public class HouseKeeper : MonoBehaviour
{
    private void Awake()
    {
        Debug.Log("HouseKeeper - start");
        Input.multiTouchEnabled = false;
        // Kept across scene loads, so the login subscription made in Start outlives scene changes.
        DontDestroyOnLoad(gameObject);
        Debug.Log("HouseKeeper - end");
    }

    void Start()
    {
        SkyNetSDKController.OnUserLoginSuccess += OnUserLoginSuccess;
       
        OnLineSetting.instance.ReadPlayData();
    }

    void OnEnable()
    {
        
    }

    void OnDisable()
    {

    }

    private void OnUserLoginSuccess(string user)
    {
        // Unsubscribes first, so later login events no longer reach this handler.
        SkyNetSDKController.OnUserLoginSuccess -= OnUserLoginSuccess;
        Debug.LogError("OnUserLoginSuccess user:" + user);
        //下载user对应的数据
        OnLineSetting.instance.DownloadNow(user);
        LLParseManagerOURS.Instance.GetUserData(user);
    }
}
