/*
 * Runs a timed loading animation once on Start: the slider fills in 100 steps of 0.02 seconds,
 * then the image moves 10 units right on each of 20 more steps, and finally the parent object is
 * hidden.
 */
using UnityEngine;
using System.Collections;

public class MainLoaderUI : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Slider LoadSlider;
    [SerializeField]
    private GameObject LoadImage;

    public static System.Action BufferSuccess;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(GameLoadTest());
    }

    IEnumerator GameLoadTest()
    {
        int i = 0;
        while (i < 100)
        {
            yield return new WaitForSeconds(0.02f);
            i += 1;
            // Float division, so step 37 sets the slider to 0.37.
            LoadSlider.value = i / 100.0f;
        }

        int j = 0;
        while (j < 20)
        {
            yield return new WaitForSeconds(0.02f);
            j += 1;
            LoadImage.transform.localPosition = new Vector3(LoadImage.transform.localPosition.x + 10, LoadImage.transform.localPosition.y, 0);
        }


        this.transform.parent.gameObject.SetActive(false);
    }
}
