/*
 * Fades a black overlay image and its text with two color tweens, and switches its own GameObject
 * off as soon as the image alpha is exactly zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExcessiveBlack : MonoBehaviour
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
        // Reactivated first, because Update switches the object off at zero alpha.
        this.gameObject.SetActive(true);
        imageTweenColor.ResetToBeginning();
        imageTweenColor.PlayForward();
    }

    //有一个透明动画，所以需要关闭当前物体
    public void Update()
    {
        if (image.color.a == 0)
        {
            this.gameObject.SetActive(false);
        }
    }

}
