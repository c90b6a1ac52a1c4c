// Stand-in for the Unity engine (Resources, TextAsset, AssetBundle): prefab paths give template GameObjects carrying the
// component class the path's last segment names (or what Engine.RegisterPrefab set), text assets come from files under
// Engine.ResourcesPath, textures and sprites are blank placeholders. Asset bundles hold the same placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Load caches results under the path plus the requested type and ignores cached objects that
	/// have been destroyed. It tries text files first, and other requests share one cached template
	/// GameObject per path. That template is built with Engine.buildingTemplate set and filled by
	/// Engine.Fill. Its components come from a registered prefab or from a component class whose
	/// name matches the path's last part, preferring one outside the engine's assembly.
	/// </summary>
	public class TextAsset : Object
	{
		private readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		private static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>();
		private static readonly string[] textExtensions = { ".txt", ".json", ".csv", ".bytes", ".xml", ".html", ".htm", ".yaml" };

		internal static void Forget(string path)
		{
			if (path == null) { cache.Clear(); return; }
			foreach (var k in cache.Keys.Where(k => k.StartsWith(path + "|", StringComparison.OrdinalIgnoreCase)).ToArray()) cache.Remove(k);
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			var type = systemTypeInstance ?? typeof(Object);
			string key = path + "|" + type.FullName;
			Object o;
			if (cache.TryGetValue(key, out o) && o) return o;
			o = Resolve(path, type);
			if (o) cache[key] = o;
			return o;
		}

		private static Object Resolve(string path, Type type)
		{
			string name = Path.GetFileName(path.TrimEnd('/'));
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				var file = textExtensions.Select(e => Path.Combine(Engine.ResourcesPath, path + e)).FirstOrDefault(File.Exists);
				if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = name };
				if (type == typeof(TextAsset)) return null;
			}
			return Placeholder(path, type);
		}

		internal static Object Placeholder(string path, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(path.TrimEnd('/'));
			if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(2, 2) { name = name };
			if (type == typeof(Sprite)) { var s = Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f)); s.name = name; return s; }
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var go = Template(path, name);
				if (type == typeof(Object) || type == typeof(GameObject)) return go;
				return go.GetComponent(type);
			}
			return null;
		}

		private static GameObject Template(string path, string name)
		{
			string key = path + "|" + typeof(GameObject).FullName;
			Object cached;
			if (cache.TryGetValue(key, out cached) && cached) return (GameObject)cached;
			Type[] types;
			if (!Engine.prefabs.TryGetValue(path, out types))
			{
				var t = ComponentClass(name);
				types = t != null ? new[] { t } : new Type[0];
			}
			bool was = Engine.buildingTemplate;
			Engine.buildingTemplate = true;
			GameObject go;
			try
			{
				go = new GameObject(name, typeof(RectTransform));
				foreach (var t in types) go.AddComponent(t);
				Engine.Fill(go, Engine.FillDepth, new HashSet<Type>(go.components.Select(c => c.GetType())));
			}
			finally { Engine.buildingTemplate = was; }
			cache[key] = go;
			return go;
		}

		internal static Type ComponentClass(string name)
		{
			Type found;
			if (classes.TryGetValue(name, out found)) return found;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] ts;
				try { ts = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
				foreach (var t in ts)
					if (t.Name == name && !t.IsAbstract && typeof(Component).IsAssignableFrom(t) && (found == null || found.Assembly == typeof(Object).Assembly))
						found = t;
			}
			return classes[name] = found;
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			// The request is finished before it is returned, whereas in Unity it completes over
			// later frames.
			var r = new ResourceRequest { m_asset = Load(path, type) };
			r.Finish();
			return r;
		}

		public static void UnloadAsset(Object assetToUnload) { }

		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
	}

	public class AssetBundle : Object
	{
		/// <summary>
		/// Any non-null bytes give a bundle here, while Unity returns null for data it cannot read
		/// as a bundle.
		/// </summary>
		public static AssetBundle LoadFromMemory(byte[] binary) { return binary == null ? null : new AssetBundle(); }

		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
		public Object LoadAsset(string name, Type type) { return Resources.Placeholder(name, type); }

		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			var r = new AssetBundleRequest { m_asset = LoadAsset(name, type) };
			r.Finish();
			return r;
		}

		/// <summary>
		/// This is always empty here, while Unity returns every asset of that type in the bundle.
		/// </summary>
		public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }

		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
	}
}
