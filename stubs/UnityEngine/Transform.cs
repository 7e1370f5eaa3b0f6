// Stands in for UnityEngine.Transform and RectTransform (hierarchy, sibling order, positions).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		[SerializeField] Vector3 m_LocalPosition = Vector3.zero;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		// ---- hierarchy ----

		public Transform parent { get { return m_Parent; } }

		/// <summary>Moves under the parent keeping the local placement (the scripts all pass worldPositionStays false).</summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_Parent)) return;
			if (m_Parent != null) m_Parent.RemoveChild(this);
			m_Parent = parent;
			if (parent != null) parent.m_Children.Add(this);
			Engine.Refresh(gameObject);
		}

		internal void RemoveChild(Transform child)
		{
			int i = m_Children.FindIndex(c => ReferenceEquals(c, child));
			if (i >= 0) m_Children.RemoveAt(i);
		}

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_Children.Count)
				throw new UnityException("Transform child out of bounds");
			return m_Children[index];
		}

		/// <summary>A direct child by name (inactive ones too), or a "a/b" path.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform found = null;
				foreach (Transform c in t.m_Children)
					if (c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		List<Transform> Siblings { get { return m_Parent != null ? m_Parent.m_Children : null; } }

		public int GetSiblingIndex()
		{
			List<Transform> s = Siblings;
			if (s == null) return 0;
			return s.FindIndex(c => ReferenceEquals(c, this));
		}

		public void SetSiblingIndex(int index)
		{
			List<Transform> s = Siblings;
			if (s == null) return;
			s.RemoveAt(GetSiblingIndex());
			s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { if (Siblings != null) SetSiblingIndex(Siblings.Count); }

		// ---- placement (world = parent's position + local; only popup boards are scaled, and no script
		// reads a position under one, so scale does not enter positions) ----

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
		}
	}

	/// <summary>
	/// Every GameObject's transform. anchoredPosition is the local position's x and y (anchors and pivot at
	/// the parent's centre).
	/// </summary>
	public sealed class RectTransform : Transform
	{
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);

		internal RectTransform() { }

		public Vector2 anchoredPosition
		{
			get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
	}
}
