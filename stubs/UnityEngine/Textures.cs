// Stand-in for the Unity engine (UnityEngine.Texture, Texture2D, TextureFormat, Sprite, Material, Shader): blank placeholder assets that keep their state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Textures only record a size. Material keeps its property values in a map keyed by ids that
	/// Shader.PropertyToID hands out from 1, in first-request order. Sprite.Blank is one shared 4x4
	/// sprite made on first use.
	/// </summary>
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		internal int m_Width, m_Height;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// Format and mipmap are ignored and only the size is kept, whereas Unity allocates pixel
		/// data in that format.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width; m_Height = height;
		}

		public bool Resize(int width, int height) { m_Width = width; m_Height = height; return true; }

		// Takes the size from a PNG header; any other data leaves a blank 8x8 placeholder, as Unity does with data it cannot read.
		public bool LoadImage(byte[] data)
		{
			bool png = data != null && data.Length >= 24 && data[0] == 137 && data[1] == 80 && data[2] == 78 && data[3] == 71;
			if (png) Resize(ReadInt(data, 16), ReadInt(data, 20)); else Resize(8, 8);
			return png;
		}

		private static int ReadInt(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = (object)texture != null ? texture.name : "" };
		}

		// The blank placeholder art a prefab's image would carry.
		private static Sprite s_Blank;
		internal static Sprite Blank
		{
			get
			{
				if (s_Blank == null) s_Blank = Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
				return s_Blank;
			}
		}
	}

	public class Shader : Object
	{
		private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
		private static readonly HashSet<string> s_Keywords = new HashSet<string>();

		public static void EnableKeyword(string keyword) { s_Keywords.Add(keyword); }
		public static void DisableKeyword(string keyword) { s_Keywords.Remove(keyword); }

		public static int PropertyToID(string name)
		{
			lock (s_Ids)
			{
				int id;
				if (!s_Ids.TryGetValue(name, out id)) { id = s_Ids.Count + 1; s_Ids[name] = id; }
				return id;
			}
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; m_Values = new Dictionary<int, object>(source.m_Values); name = source.name; }

		public Shader shader { get; set; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		// Without a real shader every property exists once set; _Color and _MainTex always do.
		public bool HasProperty(string name) { return name == "_Color" || name == "_MainTex" || HasProperty(Shader.PropertyToID(name)); }
		public bool HasProperty(int nameID) { return m_Values.ContainsKey(nameID); }

		public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
		public void SetFloat(int nameID, float value) { m_Values[nameID] = value; }
		public float GetFloat(int nameID) { object v; return m_Values.TryGetValue(nameID, out v) && v is float f ? f : 0f; }
		public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
		public void SetTexture(int nameID, Texture value) { m_Values[nameID] = value; }
		public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
		public Texture GetTexture(int nameID) { object v; return m_Values.TryGetValue(nameID, out v) ? v as Texture : null; }
	}
}
