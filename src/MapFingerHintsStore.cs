/*
 * Repoints the finger hint at the store: MoveToStore shows it fully opaque, clears the camera
 * reference, sets a fixed tween path, and reparents it at the store's origin before activating it.
 */
using UnityEngine;

public class MapFingerHintsStore : MapFingerHints
{
	[SerializeField]
	Transform storeTransform;
	
	[SerializeField]
	GUIBounceControl bounce;
	
	readonly static Vector3 begin = new Vector3(30f, 40f, 0f);
	readonly static Vector3 end = new Vector3(30f, 20f, 0f);
	
	public void MoveToStore()
	{
		SetAlpha(1f, true);
		
		MainCamera = null;
		fingerTransform.localPosition = 
			new Vector3(0f, 
			fingerTransform.localPosition.y,
			storeOffset);
		
		fingerTween.from = begin;
		fingerTween.to = end;
		
		CachedTransform.parent = storeTransform;
		CachedTransform.localPosition = Vector3.zero;
		
		gameObject.SetActive(true);
		if (bounce != null)
		{
			bounce.Show();
		}
	}
}
