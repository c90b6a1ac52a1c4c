/*
 * Layout cell holding a serialized screen identifier; its Awake is empty.
 */
using UnityEngine;

public class GUILayoutNavigationBarCell : GUILayoutCell {

    [SerializeField]
    UIScreenIDEnum screenID;

	void Awake () {
	}
}
