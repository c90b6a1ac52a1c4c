// Stand-in for the Unity engine (UnityEngine.AnimationCurve, Keyframe): curves evaluated by Hermite interpolation between keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;
	}

	public enum WrapMode { Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	[Serializable]
	public class AnimationCurve
	{
		private readonly List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve() { }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			// Equal start and end times get no special case here, so the tangent becomes infinite
			// or NaN and the curve keeps two keys, whereas Unity returns a one-key curve for that
			// input.
			float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
			var curve = new AnimationCurve();
			curve.m_Keys.Add(new Keyframe { time = timeStart, value = valueStart, outTangent = tangent });
			curve.m_Keys.Add(new Keyframe { time = timeEnd, value = valueEnd, inTangent = tangent });
			return curve;
		}

		// Times outside the keys clamp to the first or last key.
		public float Evaluate(float time)
		{
			int n = m_Keys.Count;
			if (n == 0) return 0f;
			if (n == 1 || time <= m_Keys[0].time) return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
			int i = 1;
			while (m_Keys[i].time < time) i++;
			Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
			float dt = k1.time - k0.time;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent
				+ (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
		}
	}
}
