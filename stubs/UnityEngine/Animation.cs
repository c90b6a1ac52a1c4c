// Stand-in for the Unity engine (UnityEngine.Animator, AnimatorStateInfo, Animation, AnimationState, AnimationClip): keeps parameters and the played state, whose time runs on with the game's time; nothing moves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

	public class AnimatorControllerParameter
	{
		public string name { get; set; }
		public int nameHash { get; set; }
		public AnimatorControllerParameterType type { get; set; }
	}

	public struct AnimatorStateInfo
	{
		internal int m_Name, m_FullPath;
		internal float m_Time, m_Length, m_Speed;

		public int fullPathHash { get { return m_FullPath; } }
		public int shortNameHash { get { return m_Name; } }
		public int nameHash { get { return m_FullPath; } }
		public float normalizedTime { get { return m_Length > 0f ? m_Time / m_Length : 0f; } }
		public float length { get { return m_Length; } }
		public float speed { get { return m_Speed; } }
		public float speedMultiplier { get { return 1f; } }
		public bool loop { get { return false; } }
		public int tagHash { get { return 0; } }

		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_FullPath || h == m_Name; }
		public bool IsTag(string tag) { return false; }
	}

	// Without a controller there are no transitions: a state is entered only by Play, and its
	// time runs from then on (states last DefaultStateLength seconds).
	public class Animator : Behaviour
	{
		internal const float DefaultStateLength = 1f;

		private class Layer { public int name, fullPath; public float time, weight = 1f; }

		private readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
		private readonly Dictionary<int, AnimatorControllerParameter> m_Known = new Dictionary<int, AnimatorControllerParameter>();
		private readonly Dictionary<int, Layer> m_Layers = new Dictionary<int, Layer>();
		private float m_LastSync = float.NaN;

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }
		public int layerCount { get { return Math.Max(1, m_Layers.Count); } }
		public bool isInitialized { get { return true; } }
		public bool hasBoundPlayables { get { return true; } }

		public AnimatorControllerParameter[] parameters { get { return new List<AnimatorControllerParameter>(m_Known.Values).ToArray(); } }
		public int parameterCount { get { return m_Known.Count; } }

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

		private void SetParam(int id, string name, AnimatorControllerParameterType type, object value)
		{
			m_Params[id] = value;
			AnimatorControllerParameter p;
			if (!m_Known.TryGetValue(id, out p)) m_Known[id] = p = new AnimatorControllerParameter { nameHash = id, type = type, name = "" };
			if (name != null) p.name = name;
		}

		private T GetParam<T>(int id) { object v; return m_Params.TryGetValue(id, out v) && v is T t ? t : default(T); }

		public void SetFloat(string name, float value) { SetParam(StringToHash(name), name, AnimatorControllerParameterType.Float, value); }
		public void SetFloat(int id, float value) { SetParam(id, null, AnimatorControllerParameterType.Float, value); }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
		public void SetFloat(int id, float value, float dampTime, float deltaTime) { SetFloat(id, value); }
		public float GetFloat(string name) { return GetParam<float>(StringToHash(name)); }
		public float GetFloat(int id) { return GetParam<float>(id); }
		public void SetInteger(string name, int value) { SetParam(StringToHash(name), name, AnimatorControllerParameterType.Int, value); }
		public void SetInteger(int id, int value) { SetParam(id, null, AnimatorControllerParameterType.Int, value); }
		public int GetInteger(string name) { return GetParam<int>(StringToHash(name)); }
		public int GetInteger(int id) { return GetParam<int>(id); }
		public void SetBool(string name, bool value) { SetParam(StringToHash(name), name, AnimatorControllerParameterType.Bool, value); }
		public void SetBool(int id, bool value) { SetParam(id, null, AnimatorControllerParameterType.Bool, value); }
		public bool GetBool(string name) { return GetParam<bool>(StringToHash(name)); }
		public bool GetBool(int id) { return GetParam<bool>(id); }
		public void SetTrigger(string name) { SetParam(StringToHash(name), name, AnimatorControllerParameterType.Trigger, true); }
		public void SetTrigger(int id) { SetParam(id, null, AnimatorControllerParameterType.Trigger, true); }
		public void ResetTrigger(string name) { SetParam(StringToHash(name), name, AnimatorControllerParameterType.Trigger, false); }
		public void ResetTrigger(int id) { SetParam(id, null, AnimatorControllerParameterType.Trigger, false); }

		public void SetLayerWeight(int layerIndex, float weight) { GetLayer(layerIndex).weight = weight; }
		public float GetLayerWeight(int layerIndex) { return GetLayer(layerIndex).weight; }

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

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			int layerIndex = layer < 0 ? 0 : layer;
			string full = stateName.Contains(".") ? stateName : (layerIndex == 0 ? "Base Layer." : "Layer " + layerIndex + ".") + stateName;
			int shortName = StringToHash(stateName.Substring(stateName.LastIndexOf('.') + 1));
			Enter(layerIndex, shortName, StringToHash(full), normalizedTime);
		}

		public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer, float normalizedTime) { Enter(layer < 0 ? 0 : layer, stateNameHash, stateNameHash, normalizedTime); }

		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void CrossFade(int stateNameHash, float transitionDuration) { Play(stateNameHash); }

		private void Enter(int layerIndex, int shortName, int fullPath, float normalizedTime)
		{
			Sync();
			var l = GetLayer(layerIndex);
			bool same = l.fullPath == fullPath;
			l.name = shortName; l.fullPath = fullPath;
			if (!float.IsNegativeInfinity(normalizedTime)) l.time = normalizedTime * DefaultStateLength;
			else if (!same) l.time = 0f;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Sync();
			var l = GetLayer(layerIndex);
			return new AnimatorStateInfo { m_Name = l.name, m_FullPath = l.fullPath, m_Time = l.time, m_Length = DefaultStateLength, m_Speed = speed };
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public bool IsInTransition(int layerIndex) { return false; }
		public void Rebind() { m_Layers.Clear(); m_LastSync = float.NaN; }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; } = Animator.DefaultStateLength;
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; } = true;
	}

	public class AnimationState
	{
		internal Animation m_Owner;
		internal bool m_Playing;
		private float m_Time;

		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public bool enabled { get { return m_Playing; } set { m_Playing = value; } }
		public float speed { get; set; } = 1f;
		public float weight { get; set; } = 1f;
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
		public bool playAutomatically { get; set; } = true;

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

		public void AddClip(AnimationClip c, string newName) { State(c).name = newName; }
		public int GetClipCount() { return m_States.Count; }

		internal void Sync()
		{
			float now = Time.time;
			if (!float.IsNaN(m_LastSync) && now > m_LastSync && isActiveAndEnabled) foreach (var s in m_States) s.Advance(now - m_LastSync);
			m_LastSync = now;
		}

		public bool isPlaying { get { Sync(); foreach (var s in m_States) if (s.m_Playing) return true; return false; } }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && isPlaying && s.m_Playing; }

		public bool Play() { return Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			Sync();
			var st = this[animation];
			if (st == null) return false;
			foreach (var s in m_States) if (s != st) s.m_Playing = false;
			st.m_Playing = true;
			return true;
		}

		public void Stop() { Sync(); foreach (var s in m_States) { s.m_Playing = false; s.time = 0f; } }
		public void Stop(string name) { var s = this[name]; if (s != null) { s.m_Playing = false; s.time = 0f; } }
		public void Rewind() { foreach (var s in m_States) s.time = 0f; }
		public void Sample() { }
		public bool CrossFade(string animation) { return Play(animation); }
		public bool CrossFade(string animation, float fadeLength) { return Play(animation); }

		public IEnumerator GetEnumerator() { State(clip); return new List<AnimationState>(m_States).GetEnumerator(); }
	}

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
}
