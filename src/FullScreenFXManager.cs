using UnityEngine;

/// <summary>
/// The camera that renders the full-screen effects (confetti, rainbow) over the world.
/// </summary>
public class FullScreenFXManager : SingletonMonoBehaviour<FullScreenFXManager>
{
	public const string CONFETTI_IDLE_EFFECT_PATH = "Prefabs/FX/ConfettiIdleEffect";
	public const string CONFETTI_WIN_EFFECT_PATH = "Prefabs/FX/ConfettiWinEffect";
	private const string RAINBOW_EFFECT_PATH = "Prefabs/FX/RainbowEffect";

	[SerializeField]
	private Camera renderCamera;

	private EffectControl rainbowEffect;

	public Camera RenderCamera
	{
		get
		{
			if (renderCamera == null)
			{
				renderCamera = GetComponent<Camera>();
				if (renderCamera == null)
				{
					renderCamera = gameObject.AddComponent<Camera>();
				}
			}
			return renderCamera;
		}
	}

	/// <summary>
	/// An effect from the prefab at path, placed under parent and not yet playing.
	/// </summary>
	public static EffectControl CreateEffectControl(string path, GameObject parent)
	{
		var effectObject = Object.Instantiate(Resources.Load<GameObject>(path));
		effectObject.transform.parent = parent.transform;
		effectObject.transform.localPosition = Vector3.zero;
		var effect = effectObject.GetComponent<EffectControl>();
		if (effect == null)
		{
			effect = effectObject.AddComponent<EffectControl>();
		}
		effect.Stop();
		return effect;
	}

	public void PlayRainbowFx()
	{
		if (rainbowEffect == null)
		{
			rainbowEffect = CreateEffectControl(RAINBOW_EFFECT_PATH, gameObject);
		}
		rainbowEffect.Play();
	}
}
