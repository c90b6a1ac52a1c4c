/*
 * Shows the Chinese or the English logo according to the system language. After two seconds it
 * rewinds every UITweenColor under this object, plays each in reverse and loads the scene at build
 * index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;  
using System.Collections;

public class CompanyLogo : MonoBehaviour
{
    [SerializeField]
    private Image cnlogoImage;   //公司logo 

    [SerializeField]
    private Image englishlogoImage; //公司logo

	void Start () 
    {
        // Any of the three Chinese language values picks the Chinese logo; every other language
        // shows the English one.
        if (Application.systemLanguage == SystemLanguage.Chinese
            || Application.systemLanguage == SystemLanguage.ChineseSimplified
            || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            englishlogoImage.gameObject.SetActive(false);
            cnlogoImage.gameObject.SetActive(true);
        }
        else
        {
            englishlogoImage.gameObject.SetActive(true);
            cnlogoImage.gameObject.SetActive(false);
        }

        StartCoroutine(DisableLogo());
	}
    

    void Update()
    {

    }

    IEnumerator DisableLogo()
    {
        yield return new WaitForSeconds(2f);
        UITweenColor[] uitweenColors = gameObject.GetComponentsInChildren<UITweenColor>();
        foreach (var item in uitweenColors)
        {
            Debug.Log("ccccc:" + item.gameObject.name);
            item.ResetToBeginning();
            item.Play(false);
        }
        // The scene loads right after the tweens start, without waiting for them to finish.
        SceneManager.LoadScene(1);
    }
}
