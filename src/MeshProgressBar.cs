using UnityEngine;

/// <summary>
/// A progress bar drawn by a mesh: it fills from 0 to 1, or empties when inverted.
/// </summary>
public class MeshProgressBar : MonoBehaviour
{
	public bool IsInverted { get; set; }

	public float Progress { get; private set; }

	public void SetProgress(float progress)
	{
		Progress = IsInverted ? 1f - progress : progress;
	}
}
