/*
 * Loads the scene numbered SceneLoadingManager.Instance.MainSceneId asynchronously, holding back
 * activation until loading reaches 0.9 and then letting the scene activate.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 加载进度条
/// </summary>
public class BufferScene : MonoBehaviour
{
    public Slider LoadingSprite;

    void Start()
    {
        //在加载进度条是这个函数开启了一个协同,会异步加载场景,游戏还会在进度条画面里
        StartCoroutine(myStart());
    }

    IEnumerator myStart()
    {
        AsyncOperation async = Application.LoadLevelAsync(SceneLoadingManager.Instance.MainSceneId);
        async.allowSceneActivation = false;
        // With activation held back, progress stops at 0.9, so the loop ends there instead of
        // waiting for isDone.
        while (!async.isDone && async.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }

        async.allowSceneActivation = true;
    }
}
