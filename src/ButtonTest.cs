/*
 * Replaces the button's click handlers with an empty one when the component starts.
 */
using UnityEngine;

public class ButtonTest : MonoBehaviour
{
    public GameObject button;

    void Start()
    {
        UIEventListener.Get(button).onClick = OnClick;
    }

    void OnClick(GameObject go)
    {

    }
}
