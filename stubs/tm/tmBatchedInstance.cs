// Stand-in for the tm texture-batching library (tmBatchedInstance): the object that holds a batch of meshes.
using UnityEngine;

public class tmBatchedInstance : MonoBehaviour
{
	public Transform CachedTransform
	{
		get { return transform; }
	}
}
