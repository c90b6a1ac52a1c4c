// Stand-in for the Unity engine (UnityEngine.Transform, RectTransform): hierarchy, sibling order, simple TRS math.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each transform stores local position, rotation and scale and derives world values by walking
	/// up the parent chain, multiplying scale per axis whatever the rotation. SetParent ignores a
	/// parent inside its own subtree, can keep the world pose, and tells Engine when the object's
	/// active-in-hierarchy state flips. RectTransform places its local position from its anchors,
	/// its pivot and the parent rect, using the screen size at the root.
	/// </summary>
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 m_localPosition = Vector3.zero;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		internal Transform() { }

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public Transform root { get { var t = this; while ((object)t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == (object)m_parent) return;
			for (var a = p; (object)a != null; a = a.m_parent) if ((object)a == this) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool was = m_gameObject.activeInHierarchy;
			if ((object)m_parent != null) m_parent.children.Remove(this);
			m_parent = p;
			if ((object)p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				var ps = (object)p != null ? p.lossyScale : Vector3.one;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool now = m_gameObject.activeInHierarchy;
			if (was != now) Engine.OnActiveChanged(m_gameObject, now);
		}

		private static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public bool IsChildOf(Transform p) { for (var t = this; (object)t != null; t = t.m_parent) if ((object)t == (object)p) return true; return false; }

		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				if (part == "..") next = t.m_parent;
				else foreach (var c in t.children) if (c.m_gameObject.m_name == part) { next = c; break; }
				if ((object)next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string n) { return Find(n); }

		/// <summary>
		/// A transform without a parent reports 0, while Unity gives its place among the scene's
		/// root objects.
		/// </summary>
		public int GetSiblingIndex() { return (object)m_parent != null ? m_parent.children.IndexOf(this) : 0; }
		public void SetSiblingIndex(int index)
		{
			if ((object)m_parent == null) return;
			var l = m_parent.children;
			l.Remove(this);
			l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
		}

		// TRS
		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return (object)m_parent != null ? m_parent.TransformPoint(m_localPosition) : m_localPosition; }
			set { m_localPosition = (object)m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return (object)m_parent != null ? m_parent.rotation * m_localRotation : m_localRotation; }
			set { m_localRotation = (object)m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			get { return (object)m_parent != null ? Vector3.Scale(m_parent.lossyScale, m_localScale) : m_localScale; }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = m_localRotation * Vector3.Scale(m_localScale, p) + m_localPosition;
			return (object)m_parent != null ? m_parent.TransformPoint(v) : v;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = (object)m_parent != null ? m_parent.InverseTransformPoint(p) : p;
			v = Quaternion.Inverse(m_localRotation) * (v - m_localPosition);
			return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 t) { Translate(t, Space.Self); }
		public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.World ? t : TransformDirection(t); }

		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) m_localRotation = m_localRotation * q;
			else rotation = q * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}

	public sealed class RectTransform : Transform
	{
		internal Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
		internal Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
		internal Vector2 m_pivot = new Vector2(0.5f, 0.5f);
		internal Vector2 m_sizeDelta = new Vector2(100f, 100f);

		internal RectTransform() { }

		// A root rect stretches over the screen, as under a screen-space canvas.
		private Vector2 ParentSize { get { var p = m_parent as RectTransform; return (object)p != null ? p.rect.size : new Vector2(Screen.width, Screen.height); } }

		// Reference point of the anchors inside the parent's rect, in the parent's local space.
		private Vector2 AnchorRef
		{
			get
			{
				var p = m_parent as RectTransform;
				if ((object)p == null) return Vector2.zero;
				var r = p.rect;
				return new Vector2(r.x + r.width * (m_anchorMin.x + (m_anchorMax.x - m_anchorMin.x) * m_pivot.x),
					r.y + r.height * (m_anchorMin.y + (m_anchorMax.y - m_anchorMin.y) * m_pivot.y));
			}
		}

		public Vector2 anchoredPosition
		{
			get { var a = AnchorRef; return new Vector2(m_localPosition.x - a.x, m_localPosition.y - a.y); }
			set { var a = AnchorRef; m_localPosition = new Vector3(value.x + a.x, value.y + a.y, m_localPosition.z); }
		}

		public Vector2 anchorMin { get { return m_anchorMin; } set { var a = anchoredPosition; m_anchorMin = value; anchoredPosition = a; } }
		public Vector2 anchorMax { get { return m_anchorMax; } set { var a = anchoredPosition; m_anchorMax = value; anchoredPosition = a; } }
		public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }

		public Rect rect
		{
			get
			{
				var ps = ParentSize;
				float w = ps.x * (m_anchorMax.x - m_anchorMin.x) + m_sizeDelta.x;
				float h = ps.y * (m_anchorMax.y - m_anchorMin.y) + m_sizeDelta.y;
				return new Rect(-m_pivot.x * w, -m_pivot.y * h, w, h);
			}
		}
	}
}
