// Stand-in for the Unity engine (UnityEngine.Renderer and its kinds, Mesh, MeshFilter, Camera, ParticleSystem): state only, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// These components only keep state. A renderer copies its shared materials once, on the first
	/// per-instance access. The camera projects through its own transform using Screen's size. A
	/// particle system just flips play flags on itself or on every particle system under it.
	/// </summary>
	public class Renderer : Component
	{
		private Material[] m_Shared = new Material[0];
		private bool m_Instanced;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return m_Shared.Length > 0 ? m_Shared[0] : null; }
			set { if (m_Shared.Length == 0) m_Shared = new Material[1]; m_Shared[0] = value; m_Instanced = false; }
		}

		public Material[] sharedMaterials { get { return (Material[])m_Shared.Clone(); } set { m_Shared = (Material[])value.Clone(); m_Instanced = false; } }

		// Like Unity: the first read gives this renderer its own copies of the shared materials (a blank one if it has none).
		public Material material
		{
			get { return materials[0]; }
			set { sharedMaterial = value; m_Instanced = true; }
		}

		public Material[] materials
		{
			get
			{
				if (m_Shared.Length == 0) m_Shared = new[] { new Material((Shader)null) };
				if (!m_Instanced)
				{
					for (int i = 0; i < m_Shared.Length; i++)
						if (m_Shared[i] != null) m_Shared[i] = new Material(m_Shared[i]) { name = m_Shared[i].name + " (Instance)" };
					m_Instanced = true;
				}
				return (Material[])m_Shared.Clone();
			}
			set { sharedMaterials = value; m_Instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
	}

	public class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
		/// <summary>
		/// Triangles, normals, uv and colors hand out the stored array itself, so editing the
		/// returned array changes the mesh; Unity returns copies of these arrays.
		/// </summary>
		public int[] triangles { get; set; } = new int[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Bounds bounds { get; set; }

		public void MarkDynamic() { }
		public void Optimize() { }

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (var v in m_Vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	public class MeshFilter : Component
	{
		private Mesh m_Mesh;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
		public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
		public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }

		// A simple pinhole projection from this camera's transform (orthographic when set), enough to place things on screen.
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = orthographic ? orthographicSize : Mathf.Max(local.z, 1E-05f) * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(0.5f + local.x / (2f * h * aspect), 0.5f + local.y / (2f * h), local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { var r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
	}

	public class ParticleSystem : Component
	{
		private bool m_Playing;

		public bool isPlaying { get { return m_Playing; } }
		public bool isPaused { get; private set; }
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;

		public void Play() { Play(true); }
		public void Play(bool withChildren) { ForAll(withChildren, p => { p.m_Playing = true; p.isPaused = false; }); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { ForAll(withChildren, p => { p.m_Playing = false; p.isPaused = false; }); }
		public void Clear() { }

		private void ForAll(bool withChildren, Action<ParticleSystem> a)
		{
			if (!withChildren || gameObject == null) { a(this); return; }
			foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) a(p);
		}
	}
}
