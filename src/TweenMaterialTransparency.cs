using UnityEngine;

/// <summary>
/// Tweens the _Transparency of the renderer's material from its begin state to its end state.
/// </summary>
public class TweenMaterialTransparency : UITween
{
	private const string TRANSPARENCY_PROPERTY = "_Transparency";

	public float from = 1f;
	public float to;

	private Material material;

	public float Delay { get; set; }

	/// <summary>
	/// Plays towards the end state after Delay and the given extra delay.
	/// </summary>
	public void SetEndState(float extraDelay)
	{
		delay = Delay + extraDelay;
		ResetToBeginning();
		PlayForward();
	}

	protected override void Sample(float factor)
	{
		if (material == null)
		{
			material = GetComponent<Renderer>().material;
		}
		material.SetFloat(TRANSPARENCY_PROPERTY, Mathf.Lerp(from, to, factor));
	}
}
