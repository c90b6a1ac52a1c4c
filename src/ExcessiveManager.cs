/*
 * Drives an overlay image and text with two color tweens and switches the GameObject off once the
 * image alpha is exactly zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExcessiveManager : MonoBehaviour
{

    [SerializeField]
    UITweenColor imageTweenColor;
    [SerializeField]
    UITweenColor textTweenColor;
    [SerializeField]
    Image image;
    public void PlayForward()
    {
        imageTweenColor.PlayForward();
        textTweenColor.PlayForward();
    }
    public void PlayReverse()
    {
        // Only reactivates and calls ResetToBeginning on both tweens; nothing is played here.
        this.gameObject.SetActive(true);
        imageTweenColor.ResetToBeginning();
        textTweenColor.ResetToBeginning();
    }

    //有一个透明动画，所以需要关闭当前物体
    public void Update()
    {
        if(image.color.a == 0)
        {
            this.gameObject.SetActive(false);
        }
    }

}
