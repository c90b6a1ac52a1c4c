// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): kept in one JSON file under Application.persistentDataPath,
// read on first use and written by Save and at the end of each frame after a change.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	/// <summary>
	/// Values live in one in-memory store that is read from the JSON file on first access. Each Set
	/// first removes the key from all three typed maps, so a key holds one type at a time. Save
	/// rewrites the whole file, and Flush, which also runs at process exit, calls Save when there
	/// are unsaved changes.
	/// </summary>
	public static class PlayerPrefs
	{
		private class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		private static Store store;
		private static bool dirty;

		static PlayerPrefs() { AppDomain.CurrentDomain.ProcessExit += (s, e) => Flush(); }

		private static string FilePath { get { return Path.Combine(Engine.PersistentDataPath, "PlayerPrefs.json"); } }

		private static Store Data
		{
			get
			{
				if (store == null)
				{
					var f = FilePath;
					store = File.Exists(f) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(f)) ?? new Store() : new Store();
				}
				return store;
			}
		}

		internal static void Flush() { if (dirty && store != null) Save(); }

		internal static void Unload() { Flush(); store = null; dirty = false; }

		private static void Remove(string key) { Data.ints.Remove(key); Data.floats.Remove(key); Data.strings.Remove(key); }

		public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; dirty = true; }
		public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; dirty = true; }
		public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; dirty = true; }

		public static int GetInt(string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }

		public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); dirty = true; }
		public static void DeleteAll() { store = new Store(); dirty = true; }

		public static void Save()
		{
			if (store == null) return;
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(store, Formatting.Indented));
			dirty = false;
		}
	}
}
