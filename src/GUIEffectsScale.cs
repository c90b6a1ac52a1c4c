/*
 * On Awake, multiplies this object's local scale, each child particle system's start speed and
 * start size, and each child trail's start and end width by one factor, inactive children
 * included.
 */
using UnityEngine;

public class GUIEffectsScale : MonoBehaviour {
  private void Awake()
  /// <summary>
  /// Эффекты масштабируются!
  /// </summary>
  {
    Scale();
  }

  private void Scale () {
    float scale = 1f;
    transform.localScale *= scale;
    ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>(true);
    foreach (ParticleSystem p in particles) {
      p.startSpeed *= scale;
      p.startSize *= scale;
      // Playing systems are stopped and played again.
      if (p.isPlaying) {
        p.Stop();
        p.Play();
      }
    }
    TrailRenderer[] trails = gameObject.GetComponentsInChildren<TrailRenderer>(true);
    foreach (TrailRenderer t in trails) {
      t.startWidth *= scale;
      t.endWidth *= scale;
    }
  }
}
