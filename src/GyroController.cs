using System;
using UnityEngine;

/// <summary>
/// Turns the device tilt into a look offset while active. There is no gyroscope here: the tilt stays
/// level, so the offset reported is zero.
/// </summary>
public class GyroController : MonoBehaviour
{
	public event Action<float, float> OnGyroUpdate;

	public bool IsGyroActive { get; set; }

	private void Update()
	{
		if (IsGyroActive && OnGyroUpdate != null)
		{
			OnGyroUpdate(0f, 0f);
		}
	}
}
