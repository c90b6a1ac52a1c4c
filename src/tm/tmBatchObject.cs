// Stand-in for the tm texture-batching library (tmBatchObject): a mesh that may be batched with others. It sits in
// src/ rather than stubs/ because its BatchingType is the first commit's tmBatchingType (AnimationOrTween/EnumNames.cs).
// Nothing is drawn or batched here, so it belongs to no batch.
using UnityEngine;

public class tmBatchObject : MonoBehaviour
{
	public tmBatchingType BatchingType;

	public tmBatchedInstance BatchInstance
	{
		get { return null; }
	}

	public void MarkMeshModified()
	{
	}
}
