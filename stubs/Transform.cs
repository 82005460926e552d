// A plain stand-in of UnityEngine's Transform and RectTransform (positions and scales, rotation only stored) for running the scripts without Unity.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Child positions are offset only by the parent's position and scale, never turned by its
	/// rotation, and rotation and eulerAngles return the local rotation, unlike Unity, where both
	/// include every parent's rotation.
	/// </summary>
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> children = new List<Transform>();
		[field: SerializeField] public Vector3 localPosition { get; set; }
		[field: SerializeField] public Vector3 localScale { get; set; } = Vector3.one;
		[field: SerializeField] public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Transform parent { get => m_Parent; set => SetParent(value, true); }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, m_Parent)) return;
			Vector3 pos = position, sc = lossyScale;
			m_Parent?.children.Remove(this);
			m_Parent = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				localScale = p is null ? sc : Div(sc, p.lossyScale);
			}
			gameObject.Refresh();
		}

		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		public Vector3 position
		{
			get => m_Parent is null ? localPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, localPosition);
			set => localPosition = m_Parent is null ? value : Div(value - m_Parent.position, m_Parent.lossyScale);
		}
		public Vector3 lossyScale => m_Parent is null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);
		public Quaternion rotation { get => localRotation; set => localRotation = value; }
		public Vector3 eulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		/// <summary>
		/// Both overloads add the vector in world space and ignore Space, while Unity's
		/// one-argument Translate moves along the object's own rotated axes.
		/// </summary>
		public void Translate(Vector3 v) => position += v;
		public void Translate(Vector3 v, Space s) => position += v;

		public Transform root => m_Parent is null ? this : m_Parent.root;
		public int childCount => children.Count;
		public int GetChildCount() => children.Count;
		public Transform GetChild(int i) => children[i];
		public Transform Find(string path)
		{
			var t = this;
			foreach (var n in path.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.name == n)) is null) return null;
			return t;
		}
		public bool IsChildOf(Transform p) => ReferenceEquals(this, p) || m_Parent is { } && m_Parent.IsChildOf(p);
		public int GetSiblingIndex() => m_Parent?.children.IndexOf(this) ?? 0;
		public void SetSiblingIndex(int i)
		{
			if (m_Parent is null) return;
			m_Parent.children.Remove(this);
			m_Parent.children.Insert(Mathf.Clamp(i, 0, m_Parent.children.Count), this);
		}
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		[field: SerializeField] public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
	}
}
