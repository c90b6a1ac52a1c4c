using UnityEngine;

/// <summary>
/// Runs the _Transparency of the renderer's material from BeginTransparency up to fully visible after
/// InitialDelay, and back down to BeginTransparency when stopped, each over FadeDuration.
/// </summary>
public class MaterialTransparencyLoop : MonoBehaviour
{
	private const string TRANSPARENCY_PROPERTY = "_Transparency";

	public float BeginTransparency;
	public float InitialDelay;
	public float FadeDuration = 1f;

	private Material material;
	private float transparency;
	private float target;
	private float delayLeft;

	public void Run()
	{
		transparency = BeginTransparency;
		target = 1f;
		delayLeft = InitialDelay;
		enabled = true;
		Apply();
	}

	public void Stop()
	{
		target = BeginTransparency;
		delayLeft = 0f;
		enabled = true;
	}

	private void Update()
	{
		if (delayLeft > 0f)
		{
			delayLeft -= Time.deltaTime;
			return;
		}

		float step = (FadeDuration > 0f) ? Time.deltaTime / FadeDuration : 1f;
		transparency = Mathf.MoveTowards(transparency, target, step);
		Apply();
		if (transparency == target)
		{
			enabled = false;
		}
	}

	private void Apply()
	{
		if (material == null)
		{
			material = GetComponent<Renderer>().material;
		}
		material.SetFloat(TRANSPARENCY_PROPERTY, transparency);
	}
}
