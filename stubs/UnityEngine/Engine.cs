// Stand-in for the Unity engine: the frame loop, object registry, lifecycle calls, coroutines, Invoke, Destroy,
// scenes and Instantiate. The static class Engine is the stand-in's own control API for the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		// ---------- settings ----------
		public static float FrameDelta = 1f / 30f;
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static Dictionary<string, string> Hosts = ParseHosts(Environment.GetEnvironmentVariable("GAME_HOSTS"));
		private static string persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR");

		public static string PersistentDataPath
		{
			get
			{
				if (string.IsNullOrEmpty(persistentDataPath)) persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
				Directory.CreateDirectory(persistentDataPath);
				return persistentDataPath;
			}
			set { persistentDataPath = value; PlayerPrefs.Unload(); }
		}

		private static Dictionary<string, string> ParseHosts(string s)
		{
			var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			if (string.IsNullOrEmpty(s)) return d;
			foreach (var pair in s.Split(';'))
			{
				int i = pair.IndexOf('=');
				if (i > 0) d[pair.Substring(0, i).Trim()] = pair.Substring(i + 1).Trim();
			}
			return d;
		}

		// ---------- state ----------
		private static readonly List<GameObject> sceneObjects = new List<GameObject>();
		private static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
		private static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		private static readonly List<Object> destroyQueue = new List<Object>();
		private static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
		private static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
		private static readonly List<GameObject> deferred = new List<GameObject>();
		private static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		internal static readonly Dictionary<string, Type[]> prefabs = new Dictionary<string, Type[]>(StringComparer.OrdinalIgnoreCase);
		internal static bool buildingTemplate;
		private static int deferDepth;
		private static float fixedAccumulator;
		/// <summary>
		/// The fixed step is always 0.02 seconds here. Unity's Time.fixedDeltaTime has the same
		/// default but can be changed.
		/// </summary>
		private const float FixedDeltaTime = 0.02f;

		internal static float time, realtime, timeScale = 1f;
		internal static int frameCount;
		internal static string sceneName = "";

		private class InvokeEntry { public MonoBehaviour target; public string name; public float at; public float rate; }
		private class PendingLoad { public int index; public string name; public bool additive; public AsyncOperation op; }

		// ---------- control API ----------
		public static void RegisterScene(int index, string name, Action build) { scenes[index] = new KeyValuePair<string, Action>(name, build); }

		public static void RegisterPrefab(string path, params Type[] components) { prefabs[path] = components; Resources.Forget(path); }

		public static List<T> AllObjects<T>() where T : class
		{
			var l = new List<T>();
			foreach (var go in SceneObjects())
			{
				if (go is T g) { l.Add(g); continue; }
				foreach (var c in go.components) if (!c.destroyed && c is T t) l.Add(t);
			}
			return l;
		}

		public static void Reset()
		{
			foreach (var go in sceneObjects.ToArray()) MarkDestroyed(go);
			sceneObjects.Clear(); live.Clear(); startQueue.Clear(); coroutines.Clear(); invokes.Clear();
			destroyQueue.Clear(); delayedDestroys.Clear(); pendingLoads.Clear(); deferred.Clear();
			deferDepth = 0; buildingTemplate = false; fixedAccumulator = 0f;
			time = realtime = 0f; timeScale = 1f; frameCount = 0; Input.keyDownFrame = -1;
			sceneName = "";
			Resources.Forget(null);
			PlayerPrefs.Unload();
		}

		public static void Step(int frames) { for (int i = 0; i < frames; i++) Step(); }

		/// <summary>The key is down for the next frame only.</summary>
		public static void PressKey(KeyCode key) { Input.keyDown = key; Input.keyDownFrame = frameCount + 1; }

		public static void RunFor(float seconds) { Step(Math.Max(1, (int)Math.Ceiling(seconds / FrameDelta - 1e-4))); }

		/// <summary>
		/// Game time moves by exactly FrameDelta times timeScale on each Step. In Unity, the frame
		/// delta follows the real time each frame took.
		/// </summary>
		public static void Step()
		{
			ProcessSceneLoads();
			frameCount++;
			float dt = FrameDelta * timeScale;
			time += dt; realtime += FrameDelta;
			RunStarts();
			fixedAccumulator += dt;
			// With the default 1/30-second frame, the first Step accumulates 0.0333 and runs one
			// FixedUpdate, leaving 0.0133. The second Step reaches 0.0467 and runs two, leaving
			// 0.0067. The third reaches 0.04 and runs two, leaving nothing. So each Step runs one
			// or two, and never more than ten, however large timeScale is.
			for (int n = 0; fixedAccumulator >= FixedDeltaTime && n < 10; n++)
			{
				fixedAccumulator -= FixedDeltaTime;
				CallAll("FixedUpdate");
				Physics.Simulate();
			}
			CallAll("Update");
			RunInvokes();
			RunCoroutines(false);
			CallAll("LateUpdate");
			RunCoroutines(true);
			foreach (var d in delayedDestroys.ToArray())
				if (d.Value <= time) { delayedDestroys.Remove(d); destroyQueue.Add(d.Key); }
			// Objects passed to Destroy are removed only here, after the WaitForEndOfFrame
			// coroutines have run. Unity removes them after the Update loop and before rendering,
			// so before those coroutines. A destroy that is requested during OnDestroy is handled
			// in this same loop, not in the next Step.
			while (destroyQueue.Count > 0)
			{
				var batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (var o in batch) DestroyNow(o);
			}
			// A load asked for during this Step, with activation allowed, finishes at the end of
			// this same Step, so its AsyncOperation is done before the next Update. Unity spreads
			// an asynchronous load over later frames.
			ProcessSceneLoads();
			sceneObjects.RemoveAll(g => g.destroyed);
			live.RemoveAll(m => m.destroyed);
			PlayerPrefs.Flush();
		}

		/// <summary>Gives each null [SerializeField]/public Component or GameObject field of the game's components a blank child
		/// object with that component, as a prefab's content would (before Awake of the new objects).</summary>
		public static void FillSerializedReferences(GameObject go)
		{
			BeginDefer();
			try { Fill(go, FillDepth, new HashSet<Type>(go.components.Select(c => c.GetType()))); }
			finally { EndDefer(); }
		}

		// ---------- registry ----------
		internal static void Register(GameObject go) { sceneObjects.Add(go); }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			for (int i = 0; i < sceneObjects.Count; i++) if (!sceneObjects[i].destroyed) yield return sceneObjects[i];
		}

		internal static IEnumerable<Object> FindLive(Type type, bool includeInactive = false)
		{
			foreach (var go in SceneObjects().ToArray())
			{
				if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (var c in go.components) if (GameObject.Is(c, type)) yield return c;
			}
		}

		internal static object Create(Type type) { return Activator.CreateInstance(type, true); }

		// ---------- reflection calls ----------
		private static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static MethodInfo[] Methods(Type type, string name)
		{
			var key = (type, name);
			MethodInfo[] ms;
			if (methodCache.TryGetValue(key, out ms)) return ms;
			var l = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(All))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !l.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						l.Add(m);
			return methodCache[key] = l.ToArray();
		}

		internal static MethodInfo FindMessage(Type type, string name, object value)
		{
			MethodInfo none = null, one = null;
			foreach (var m in Methods(type, name))
			{
				var ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; }
				else if (one == null && (value == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
			}
			return value != null ? one ?? none : none ?? one;
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		private static readonly Dictionary<(Type, string), MethodInfo> noArgCache = new Dictionary<(Type, string), MethodInfo>();

		private static void Message(MonoBehaviour mb, string name)
		{
			var key = (mb.GetType(), name);
			MethodInfo m;
			if (!noArgCache.TryGetValue(key, out m)) noArgCache[key] = m = Methods(key.Item1, name).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null) return;
			var r = Call(mb, m, null);
			// Any message with no parameters that returns an IEnumerator is started as a coroutine
			// here, including Awake, Update, FixedUpdate and LateUpdate. Unity allows this for
			// Start but not for those.
			if (r is IEnumerator e && !mb.destroyed && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e, null);
		}

		private static void CallAll(string name)
		{
			foreach (var mb in live.ToArray())
				if (!mb.destroyed && mb.started && mb.m_enabled && mb.m_gameObject.activeInHierarchy) Message(mb, name);
		}

		private static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				var batch = startQueue.ToArray();
				startQueue.Clear();
				foreach (var mb in batch)
					if (!mb.destroyed && !mb.started && mb.m_enabled && mb.m_gameObject.activeInHierarchy)
					{
						mb.started = true;
						Message(mb, "Start");
					}
			}
		}

		// ---------- lifecycle ----------
		private static void BeginDefer() { deferDepth++; }

		private static void EndDefer()
		{
			if (--deferDepth > 0) return;
			var l = deferred.ToArray();
			deferred.Clear();
			foreach (var go in l) ActivateTree(go);
		}

		internal static void OnComponentAdded(Component c)
		{
			var go = c.m_gameObject;
			if (!(c is MonoBehaviour) || !go.inScene || !go.activeInHierarchy) return;
			if (deferDepth > 0) { deferred.Add(go); return; }
			Activate((MonoBehaviour)c);
		}

		internal static void OnActiveChanged(GameObject go, bool active)
		{
			if (!go.inScene) return;
			if (active)
			{
				if (deferDepth > 0) deferred.Add(go);
				else ActivateTree(go);
			}
			else DeactivateTree(go);
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if ((object)mb == null || mb.destroyed || !mb.awoken || !mb.m_gameObject.activeInHierarchy) return;
			if (mb.m_enabled && !mb.enableCalled)
			{
				mb.enableCalled = true;
				Message(mb, "OnEnable");
				if (!mb.started) startQueue.Add(mb);
			}
			else if (!mb.m_enabled && mb.enableCalled)
			{
				mb.enableCalled = false;
				Message(mb, "OnDisable");
			}
		}

		private static void Activate(MonoBehaviour mb)
		{
			if (mb.destroyed || !mb.m_gameObject.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				live.Add(mb);
				Message(mb, "Awake");
			}
			if (!mb.destroyed && mb.m_enabled && !mb.enableCalled && mb.m_gameObject.activeInHierarchy)
			{
				mb.enableCalled = true;
				Message(mb, "OnEnable");
				if (!mb.started) startQueue.Add(mb);
			}
		}

		internal static void ActivateTree(GameObject go)
		{
			if (go.destroyed || !go.inScene || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb) Activate(mb);
			foreach (var ch in go.m_transform.children.ToArray())
				if (ch.m_gameObject.m_activeSelf) ActivateTree(ch.m_gameObject);
		}

		private static void DeactivateTree(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
				{
					StopCoroutines(mb, x => true);
					if (mb.enableCalled) { mb.enableCalled = false; Message(mb, "OnDisable"); }
				}
			foreach (var ch in go.m_transform.children.ToArray())
				if (ch.m_gameObject.m_activeSelf) DeactivateTree(ch.m_gameObject);
		}

		// ---------- destroy ----------
		internal static void ScheduleDestroy(Object obj, float t)
		{
			if ((object)obj == null || obj.destroyed) return;
			if (t > 0f) delayedDestroys.Add(new KeyValuePair<Object, float>(obj, time + t));
			else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.inScene && go.activeInHierarchy) DeactivateTree(go);
				CallDestroy(go);
				var p = go.m_transform.m_parent;
				if ((object)p != null) p.children.Remove(go.m_transform);
				MarkDestroyed(go);
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					StopCoroutines(mb, x => true);
					if (mb.enableCalled) { mb.enableCalled = false; Message(mb, "OnDisable"); }
					if (mb.awoken) Message(mb, "OnDestroy");
					CancelInvoke(mb, null);
				}
				c.m_gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		private static void CallDestroy(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Message(mb, "OnDestroy");
			foreach (var ch in go.m_transform.children.ToArray()) CallDestroy(ch.m_gameObject);
		}

		private static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (var c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); CancelInvoke(mb, null); }
			}
			foreach (var ch in go.m_transform.children) MarkDestroyed(ch.m_gameObject);
		}

		// ---------- coroutines ----------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (owner.destroyed || !owner.m_gameObject.activeInHierarchy || !owner.m_gameObject.inScene)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (var c in coroutines.ToArray())
				if (c.owner == (object)owner && !c.done && match(c)) Stop(c);
		}

		private static void Stop(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
			if (c.waitFor is Coroutine child && child.parent == c && !child.done) Stop(child);
		}

		private static void Advance(Coroutine c)
		{
			while (true)
			{
				bool more;
				try { more = c.routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; }
				if (c.done) return;
				if (!more) { c.done = true; coroutines.Remove(c); return; }
				var y = c.routine.Current;
				c.waitFor = y;
				c.yieldFrame = frameCount;
				if (y is WaitForSeconds w) c.waitUntil = time + w.m_Seconds;
				else if (y is IEnumerator e && !(y is CustomYieldInstruction))
				{
					var child = StartCoroutine(c.owner, e, null);
					if (child == null || c.done) return;
					child.parent = c;
					c.waitFor = child;
					if (child.done) continue;
				}
				return;
			}
		}

		private static bool Ready(Coroutine c, bool endOfFrame)
		{
			var y = c.waitFor;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (frameCount <= c.yieldFrame) return false;
			if (y is WaitForSeconds) return time >= c.waitUntil;
			if (y is Coroutine child) return child.done;
			if (y is CustomYieldInstruction cy) return !cy.keepWaiting;
			if (y is AsyncOperation op) return op.isDone;
			return true;
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed) { Stop(c); continue; }
				bool ready;
				try { ready = Ready(c, endOfFrame); }
				catch (Exception e) { Debug.LogException(e); Stop(c); continue; }
				if (ready) Advance(c);
			}
		}

		// ---------- Invoke ----------
		internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float rate)
		{
			invokes.Add(new InvokeEntry { target = mb, name = name, at = time + delay, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			invokes.RemoveAll(i => i.target == (object)mb && (name == null || i.name == name));
		}

		private static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (i.at > time || !invokes.Contains(i)) continue;
				if (i.target.destroyed) { invokes.Remove(i); continue; }
				if (i.rate > 0f) i.at += i.rate; else invokes.Remove(i);
				var m = FindMessage(i.target.GetType(), i.name, null);
				if (m != null && m.GetParameters().Length == 0) Call(i.target, m, null);
				else Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.name + " couldn't be called.");
			}
		}

		// ---------- scenes ----------
		internal static AsyncOperation LoadScene(int index, string name, bool additive, bool async)
		{
			if (name != null)
			{
				index = -1;
				foreach (var s in scenes) if (s.Value.Key == name || Path.GetFileNameWithoutExtension(s.Value.Key) == name) index = s.Key;
			}
			if (!scenes.ContainsKey(index))
			{
				Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			var op = async ? new AsyncOperation() : null;
			pendingLoads.Add(new PendingLoad { index = index, name = scenes[index].Key, additive = additive, op = op });
			return op;
		}

		private static void ProcessSceneLoads()
		{
			while (pendingLoads.Count > 0)
			{
				var p = pendingLoads[0];
				if (p.op != null && !p.op.allowSceneActivation) { p.op.m_progress = 0.9f; return; }
				pendingLoads.RemoveAt(0);
				DoLoad(p);
				if (p.op != null) p.op.Finish();
			}
		}

		private static void DoLoad(PendingLoad p)
		{
			if (!p.additive)
			{
				foreach (var go in sceneObjects.ToArray())
					if (!go.destroyed && (object)go.m_transform.m_parent == null && !go.dontDestroy) DestroyNow(go);
				sceneObjects.RemoveAll(g => g.destroyed);
				sceneName = p.name;
			}
			Console.WriteLine("[scene] loaded " + p.index + " " + p.name);
			int first = sceneObjects.Count;
			BeginDefer();
			try
			{
				try { scenes[p.index].Value?.Invoke(); }
				catch (Exception e) { Debug.LogException(e); }
				// Every root object that the scene's build action created gets blank children for
				// its null serialized Component and GameObject references before any Awake runs. A
				// scene loaded in Unity gets no such objects and keeps those references as they
				// were saved.
				foreach (var go in sceneObjects.Skip(first).ToArray())
					if (!go.destroyed && (object)go.m_transform.m_parent == null) { Fill(go, FillDepth, new HashSet<Type>(go.components.Select(c => c.GetType()))); deferred.Add(go); }
			}
			finally { EndDefer(); }
		}

		// ---------- serialized references ----------
		private static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		private static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		// A prefab's content is whole: only the guard that no type nests itself ends the fill.
		internal const int FillDepth = int.MaxValue;

		internal static void Fill(GameObject go, int depth, HashSet<Type> path)
		{
			if (depth <= 0) return;
			bool was = buildingTemplate;
			buildingTemplate = !go.inScene;
			try
			{
				var existing = go.m_transform.children.ToArray();
				foreach (var c in go.components.ToArray())
				{
					if (c is Transform || c.destroyed) continue;
					for (var t = c.GetType(); t != null && !IsEngineType(t); t = t.BaseType)
						foreach (var f in t.GetFields(All))
						{
							var ft = f.FieldType;
							if (!IsSerialized(f) || ft.IsInterface) continue;
							// an abstract-typed reference: the prefab wires the one on this object or above it
							if (ft.IsAbstract) { if (typeof(Component).IsAssignableFrom(ft) && !(f.GetValue(c) as Object)) f.SetValue(c, go.GetComponentInParent(ft)); continue; }
							if (!typeof(Object).IsAssignableFrom(ft)) { FillNested(go, f.GetValue(c), depth, path); continue; }
							if (ft != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(ft) || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour))) continue;
							if (path.Contains(ft) && !typeof(Transform).IsAssignableFrom(ft) || f.GetValue(c) as Object) continue;
							var child = go.m_transform is RectTransform ? new GameObject(f.Name, typeof(RectTransform)) : new GameObject(f.Name);
							child.m_transform.SetParent(go.m_transform, false);
							Object v = ft == typeof(GameObject) ? child : (Object)child.AddComponent(ft);
							f.SetValue(c, v);
							if (ft != typeof(GameObject))
							{
								var sub = new HashSet<Type>(path) { ft };
								Fill(child, depth - 1, sub);
							}
						}
				}
				foreach (var ch in existing)
				{
					var types = ch.m_gameObject.components.Where(x => !(x is Transform)).Select(x => x.GetType()).ToArray();
					if (types.Length > 0 && !path.Overlaps(types)) Fill(ch.m_gameObject, depth, new HashSet<Type>(path.Concat(types)));
				}
			}
			finally { buildingTemplate = was; }
		}

		// A [Serializable] class held by a component: its null Component/GameObject fields get blank children of that object too.
		private static void FillNested(GameObject go, object v, int depth, HashSet<Type> path)
		{
			if (v == null || v is IEnumerable || !v.GetType().IsDefined(typeof(SerializableAttribute), false)) return;
			foreach (var f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				var ft = f.FieldType;
				if (!IsSerialized(f) || ft.IsAbstract || f.GetValue(v) as Object || ft != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(ft) || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour) || path.Contains(ft))) continue;
				var child = go.m_transform is RectTransform ? new GameObject(f.Name, typeof(RectTransform)) : new GameObject(f.Name);
				child.m_transform.SetParent(go.m_transform, false);
				f.SetValue(v, ft == typeof(GameObject) ? child : (Object)child.AddComponent(ft));
				if (ft != typeof(GameObject)) Fill(child, depth - 1, new HashSet<Type>(path) { ft });
			}
		}

		internal static void SetSerializedDefaults(Component c)
		{
			for (var t = c.GetType(); t != null && !IsEngineType(t); t = t.BaseType)
				foreach (var f in t.GetFields(All))
					if (IsSerialized(f) && !f.FieldType.IsAbstract && !f.FieldType.IsInterface && !typeof(Object).IsAssignableFrom(f.FieldType)) SerializedDefault(c, f, 0);
		}

		// As Unity's serializer leaves them: a null serialized array, list, string or [Serializable] class becomes empty.
		private static void SerializedDefault(object target, FieldInfo f, int depth)
		{
			var ft = f.FieldType;
			if (f.GetValue(target) != null) return;
			object v = null;
			// Nested [Serializable] classes are created only to seven levels here, because a class
			// is made only while depth is below 7. Unity's serializer goes ten levels deep.
			if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
			else if (ft == typeof(string)) v = "";
			else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
			else if (ft.IsClass && !ft.IsAbstract && depth < 7 && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				v = Activator.CreateInstance(ft, true);
				for (var t = ft; t != null && t != typeof(object); t = t.BaseType)
					foreach (var sf in t.GetFields(All))
						if (IsSerialized(sf) && !sf.FieldType.IsAbstract && !sf.FieldType.IsInterface && !typeof(Object).IsAssignableFrom(sf.FieldType)) SerializedDefault(v, sf, depth + 1);
			}
			if (v != null) f.SetValue(target, v);
		}

		// ---------- Transform -> RectTransform ----------
		internal static void MakeRect(GameObject go)
		{
			var old = go.m_transform;
			var rt = new RectTransform { m_gameObject = go, m_parent = old.m_parent, m_localPosition = old.m_localPosition, m_localRotation = old.m_localRotation, m_localScale = old.m_localScale };
			rt.children.AddRange(old.children);
			foreach (var ch in rt.children) ch.m_parent = rt;
			if ((object)old.m_parent != null) old.m_parent.children[old.m_parent.children.IndexOf(old)] = rt;
			go.components[go.components.IndexOf(old)] = rt;
			go.m_transform = rt;
			old.destroyed = true;
		}

		// ---------- Instantiate ----------
		private static readonly object Skip = new object();

		internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.m_gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if ((object)srcGo == null)
			{
				var copy = original.ShallowCopy();
				copy.m_name = original.m_name + "(Clone)";
				map[original] = copy;
				CopyFields(original, copy, map);
				return copy;
			}
			GameObject root;
			bool was = buildingTemplate;
			buildingTemplate = true;
			try { root = CloneTree(srcGo, map); }
			finally { buildingTemplate = was; }
			foreach (var kv in map.ToArray())
				if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map);
			root.m_name = srcGo.m_name + "(Clone)";
			var rt = root.m_transform;
			if ((object)parent != null) rt.SetParent(parent, false);
			if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
			else if ((object)parent == null || worldStays) { rt.position = srcGo.m_transform.position; rt.rotation = srcGo.m_transform.rotation; }
			bool inScene = (object)parent == null || parent.m_gameObject.inScene;
			if (inScene)
			{
				SetInScene(root);
				if (deferDepth > 0) deferred.Add(root); else ActivateTree(root);
			}
			return (Object)map[original];
		}

		private static void SetInScene(GameObject go)
		{
			go.inScene = true;
			Register(go);
			foreach (var ch in go.m_transform.children) SetInScene(ch.m_gameObject);
		}

		private static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = src.m_transform is RectTransform ? new GameObject(src.m_name, typeof(RectTransform)) : new GameObject(src.m_name);
			map[src] = go;
			go.m_activeSelf = src.m_activeSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			var st = src.m_transform; var dt = go.m_transform;
			map[st] = dt;
			dt.m_localPosition = st.m_localPosition; dt.m_localRotation = st.m_localRotation; dt.m_localScale = st.m_localScale;
			if (st is RectTransform sr)
			{
				var dr = (RectTransform)dt;
				dr.m_anchorMin = sr.m_anchorMin; dr.m_anchorMax = sr.m_anchorMax; dr.m_pivot = sr.m_pivot; dr.m_sizeDelta = sr.m_sizeDelta;
			}
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Create(c.GetType());
				nc.m_gameObject = go;
				if (nc is Behaviour b) b.m_enabled = ((Behaviour)c).m_enabled;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (var ch in st.children)
			{
				var nch = CloneTree(ch.m_gameObject, map);
				nch.m_transform.m_parent = dt;
				dt.children.Add(nch.m_transform);
			}
			return go;
		}

		private static readonly HashSet<Type> coreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject) };
		private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		private static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (var t = src.GetType(); t != null && !coreTypes.Contains(t) && t != typeof(object); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (var f in t.GetFields(All))
				{
					if (f.IsStatic || f.IsLiteral) continue;
					if (!engine && !IsSerialized(f)) continue;
					var v = CopyValue(f.GetValue(src), map, engine, 0);
					if (v != Skip) f.SetValue(dst, v);
				}
			}
		}

		private static object CopyValue(object v, Dictionary<object, object> map, bool engine, int depth)
		{
			if (v == null) return null;
			if (v is Object o) { object m; return map.TryGetValue(o, out m) ? m : o; }
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
			if (v is Delegate) return Skip;
			if (t.IsValueType) return v;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			if (depth > 16) return v;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map, engine, depth + 1); if (e != Skip) na.SetValue(e, i); }
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (var e in (IList)v) { var ne = CopyValue(e, map, engine, depth + 1); if (ne != Skip) nl.Add(ne); }
				return nl;
			}
			bool serializable = t.IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable);
			if (engine && v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				map[v] = nd;
				foreach (DictionaryEntry e in d) { var ne = CopyValue(e.Value, map, engine, depth + 1); nd[e.Key] = ne == Skip ? null : ne; }
				return nd;
			}
			if (serializable || engine && IsEngineType(t))
			{
				var n = memberwiseClone.Invoke(v, null);
				map[v] = n;
				for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (var f in bt.GetFields(All))
					{
						if (f.IsStatic) continue;
						var fv = CopyValue(f.GetValue(v), map, engine || IsEngineType(bt), depth + 1);
						if (fv != Skip) f.SetValue(n, fv);
					}
				return n;
			}
			return engine ? v : Skip;
		}
	}
}
