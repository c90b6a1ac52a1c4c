/*
 * Plays a one-shot message animation. Play shows the object and restarts the position tween and
 * both colour tweens from their start; when the position tween ends, the object is hidden again.
 */
using UnityEngine;

public class MessageAddEf : MonoBehaviour {
    [SerializeField]
    private UITweenPosition tweenPos;
    [SerializeField]
    private UITweenColor tweenColorIco;
    [SerializeField]
    private UITweenColor tweenColorText;

    [Button]
    public string str = "Play";

    // Use this for initialization
    void Start()
    {
        // Registered once in Start; hiding is tied only to the position tween.
        tweenPos.AddOnFinished(OnFinished);
    }

    void OnFinished()
    {
        gameObject.SetActive(false);
    }

    public void Play()
    {
        gameObject.SetActive(true);
        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();
        tweenColorIco.ResetToBeginning();
        tweenColorIco.PlayForward();
        tweenColorText.ResetToBeginning();
        tweenColorText.PlayForward();
    }
}
