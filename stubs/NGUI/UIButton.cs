// Stand-in for NGUI's UIButton: the files only switch it on and off (enabled); there is no drawing here.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
