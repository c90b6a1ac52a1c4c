// Stand-in for the Unity engine (UnityEngine.Animator, AnimatorStateInfo, Animation, AnimationState, AnimationClip): keeps parameters and the played state, whose time runs on with the game's time; nothing moves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Keeps Animator parameters and per-layer state times, and legacy Animation states, moving
	/// their times on by Time.time whenever they are read or played. Nothing is sampled, so no pose
	/// or property ever changes, unlike Unity.
	/// </summary>
	public class AnimatorControllerParameter
	{
		public int nameHash { get; set; }
	}

	public struct AnimatorStateInfo
	{
		internal int m_FullPath;
		internal float m_Time, m_Length;

		public int fullPathHash { get { return m_FullPath; } }
		public float normalizedTime { get { return m_Length > 0f ? m_Time / m_Length : 0f; } }
		public float length { get { return m_Length; } }
	}

	// Without a controller there are no transitions: a state is entered only by Play, and its
	// time runs from then on (states last DefaultStateLength seconds).
	public class Animator : Behaviour
	{
		/// <summary>
		/// Every Animator state lasts one second here, whereas Unity takes a state's length from
		/// its clip.
		/// </summary>
		internal const float DefaultStateLength = 1f;

		private class Layer { public int fullPath; public float time; }

		private readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
		private readonly Dictionary<int, AnimatorControllerParameter> m_Known = new Dictionary<int, AnimatorControllerParameter>();
		private readonly Dictionary<int, Layer> m_Layers = new Dictionary<int, Layer>();
		private float m_LastSync = float.NaN;

		public float speed { get; set; } = 1f;

		/// <summary>
		/// Lists only the parameters that have been set, unlike Unity, which lists those the
		/// controller defines.
		/// </summary>
		public AnimatorControllerParameter[] parameters { get { return new List<AnimatorControllerParameter>(m_Known.Values).ToArray(); } }

		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		private void SetParam(int id, object value)
		{
			m_Params[id] = value;
			if (!m_Known.ContainsKey(id)) m_Known[id] = new AnimatorControllerParameter { nameHash = id };
		}

		public void SetFloat(int id, float value) { SetParam(id, value); }
		public void SetInteger(int id, int value) { SetParam(id, value); }
		public void SetBool(int id, bool value) { SetParam(id, value); }
		/// <summary>
		/// A trigger stays true until ResetTrigger, because no transition consumes it here as one
		/// would in Unity.
		/// </summary>
		public void SetTrigger(string name) { SetParam(StringToHash(name), true); }
		public void SetTrigger(int id) { SetParam(id, true); }
		public void ResetTrigger(int id) { SetParam(id, false); }

		/// <summary>
		/// Ignores the weight, unlike Unity, which stores it and blends the layer by it.
		/// </summary>
		public void SetLayerWeight(int layerIndex, float weight) { }

		private Layer GetLayer(int index)
		{
			Layer l;
			if (!m_Layers.TryGetValue(index, out l)) m_Layers[index] = l = new Layer();
			return l;
		}

		// The time of every state runs on with the game's time while the animator is enabled and active.
		private void Sync()
		{
			float now = Time.time;
			if (!float.IsNaN(m_LastSync) && now > m_LastSync && isActiveAndEnabled) Advance((now - m_LastSync) * speed);
			m_LastSync = now;
		}

		private void Advance(float dt)
		{
			GetLayer(0);
			foreach (var l in m_Layers.Values) l.time += dt;
		}

		public void Update(float deltaTime) { Sync(); Advance(deltaTime * speed); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			int layerIndex = layer < 0 ? 0 : layer;
			string full = stateName.Contains(".") ? stateName : (layerIndex == 0 ? "Base Layer." : "Layer " + layerIndex + ".") + stateName;
			Enter(layerIndex, StringToHash(full), normalizedTime);
		}

		private void Enter(int layerIndex, int fullPath, float normalizedTime)
		{
			Sync();
			var l = GetLayer(layerIndex);
			bool same = l.fullPath == fullPath;
			l.fullPath = fullPath;
			if (!float.IsNegativeInfinity(normalizedTime)) l.time = normalizedTime * DefaultStateLength;
			else if (!same) l.time = 0f;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Sync();
			var l = GetLayer(layerIndex);
			return new AnimatorStateInfo { m_FullPath = l.fullPath, m_Time = l.time, m_Length = DefaultStateLength };
		}

		/// <summary>
		/// Always gives the default state and never reports a transition, unlike Unity, which
		/// reports the controller's transitions.
		/// </summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public bool IsInTransition(int layerIndex) { return false; }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; } = Animator.DefaultStateLength;
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		internal Animation m_Owner;
		internal bool m_Playing;
		private float m_Time;

		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }
		public float time { get { m_Owner.Sync(); return m_Time; } set { m_Owner.Sync(); m_Time = value; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }

		internal void Advance(float dt)
		{
			if (!m_Playing) return;
			m_Time += dt * speed;
			var mode = wrapMode != WrapMode.Default ? wrapMode : m_Owner.wrapMode != WrapMode.Default ? m_Owner.wrapMode : clip.wrapMode;
			if (mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever && (speed >= 0f ? m_Time >= length : m_Time <= 0f))
			{
				m_Playing = false;
				m_Time = 0f;
			}
		}
	}

	// Legacy animation: each clip's state plays for its length in the game's time.
	public class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> m_States = new List<AnimationState>();
		private AnimationClip m_Clip;
		private float m_LastSync = float.NaN;

		public WrapMode wrapMode { get; set; }

		// A blank one-second clip stands for the clip the prefab would carry.
		public AnimationClip clip
		{
			get { if (m_Clip == null) m_Clip = new AnimationClip { name = "Take 001" }; return m_Clip; }
			set { m_Clip = value; }
		}

		public AnimationState this[string name] { get { return State(name); } }

		private AnimationState State(string name)
		{
			if (m_Clip == null || m_Clip.name == name) State(clip);
			foreach (var s in m_States) if (s.name == name) return s;
			return null;
		}

		private AnimationState State(AnimationClip c)
		{
			foreach (var s in m_States) if (s.clip == c) return s;
			var st = new AnimationState { m_Owner = this, clip = c, name = c.name };
			m_States.Add(st);
			return st;
		}

		internal void Sync()
		{
			float now = Time.time;
			if (!float.IsNaN(m_LastSync) && now > m_LastSync && isActiveAndEnabled) foreach (var s in m_States) s.Advance(now - m_LastSync);
			m_LastSync = now;
		}

		public bool isPlaying { get { Sync(); foreach (var s in m_States) if (s.m_Playing) return true; return false; } }

		public bool Play() { return Play(clip.name); }
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			Sync();
			var st = this[animation];
			if (st == null) return false;
			foreach (var s in m_States) if (s != st) s.m_Playing = false;
			st.m_Playing = true;
			return true;
		}

		public IEnumerator GetEnumerator() { State(clip); return new List<AnimationState>(m_States).GetEnumerator(); }
	}

	public enum PlayMode { StopSameLayer = 0 }
}
