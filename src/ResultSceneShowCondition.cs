using UnityEngine;

/// <summary>
/// Decides whether the result scene it sits on may be shown after a run; an enabled condition
/// allows it, subclasses add their own checks.
/// </summary>
public class ResultSceneShowCondition : MonoBehaviour
{
	public virtual bool CanBeShown
	{
		get { return enabled; }
	}
}
