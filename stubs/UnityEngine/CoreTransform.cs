// Stand-in for UnityEngine's Transform (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		/// <summary>
		/// These are plain fields here, so code can change one component in place, such as
		/// localPosition.x; in Unity they are properties, and that does not compile.
		/// </summary>
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform mParent;
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get { return mParent; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws the List's ArgumentOutOfRangeException here; Unity throws a
		/// UnityException for a child index out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, mParent)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = go.activeInHierarchy;
			if (mParent != null) mParent.children.Remove(this);
			mParent = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.ActiveChanged(go, was);
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Vector3 lossyScale
		{
			get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); }
		}
		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
			set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : Inverse(mParent.rotation) * value; }
		}
		public Vector3 TransformPoint(Vector3 p) { return position + Rotate(rotation, Vector3.Scale(lossyScale, p)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Rotate(Inverse(rotation), p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		static Vector3 Rotate(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Cross(u, v) * 2f;
			return v + t * q.w + Cross(u, t);
		}
		static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

		// "a/b/c" below this transform; a placeholder creates what is missing.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = t.children.Find(c => c.name == part);
				if (next == null && t.go.placeholder)
				{
					GameObject child = new GameObject(part, t.go.asset);
					child.placeholder = true;
					child.transform.SetParent(t, false);
					next = child.transform;
				}
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
	}
}
