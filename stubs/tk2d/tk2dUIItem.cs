// Stand-in for 2D Toolkit (tk2dUIItem): a touchable item raising OnClick. There is no touch screen here: the host's
// "click" command calls SimulateClick (stand-in only), which clicks as a tap would while the item is active and
// enabled and tk2d input is on.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnClick;

	public void SimulateClick()
	{
		if (!isActiveAndEnabled || !tk2dUIManager.Instance.InputEnabled)
		{
			return;
		}
		if (OnClick != null)
		{
			OnClick();
		}
	}
}
