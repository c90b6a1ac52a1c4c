/*
 * A short toast that shows a localised message for an id, plays its colour and position tweens,
 * and hides itself after 1.2 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShowDialog : MonoBehaviour
{
    Transform ParentObj;

    [SerializeField]
    Text DialogText;

    void Start()
    {
        // The original parent is cached before hiding, so Show can move the toast up one level and
        // ShowDialogStart can put it back.
        ParentObj = this.transform.parent;
        gameObject.SetActive(false);
    }

    public void Show(int _ShowId)
    {
        // Ids other than 0, 1 and 2 leave the previous text unchanged.
        switch (_ShowId)
        {
            case 0:
                DialogText.text = LocalisationManager.Instance.GetTextByKey ("gui.FeedbackPopup.send");
                break;
            case 1:
                DialogText.text = LocalisationManager.Instance.GetTextByKey ("gui.genericPopup.failed");
				break;
            case 2:
                DialogText.text = LocalisationManager.Instance.GetTextByKey ("gui.FeedbackPopup.EnterAllInformation");
                break; 
        }
		
        this.transform.parent = ParentObj.parent;
        gameObject.SetActive(true);
        StartCoroutine(ShowDialogStart());
    }

    IEnumerator ShowDialogStart()
    {
        UITweenColor uiColor = this.GetComponent<UITweenColor>();
        UITweenColor textColor = DialogText.GetComponent<UITweenColor>();
        UITweenPosition uiPos = this.GetComponent<UITweenPosition>();
        // Each tween is reset before it plays, so a repeated Show starts the animation from the
        // beginning.
        textColor.ResetToBeginning();
        textColor.PlayForward();
        uiColor.ResetToBeginning();
        uiPos.ResetToBeginning();
        uiColor.PlayForward();
        uiPos.PlayForward();

        yield return new WaitForSeconds(1.2f);
        this.transform.parent = ParentObj;

        gameObject.SetActive(false);
    }
}
