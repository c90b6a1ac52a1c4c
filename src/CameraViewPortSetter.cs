using UnityEngine;

/// <summary>
/// The viewport setter of the run camera.
/// </summary>
public class CameraViewPortSetter : MonoBehaviour
{
}
