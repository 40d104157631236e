// Stand-in for the Unity engine's Transform and RectTransform (UnityEngine), written from the game's calls; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	// Local position, rotation and scale are stored; world values are worked out through the parent chain.
	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lpos = Vector3.zero, lscale = Vector3.one;
		Quaternion lrot = Quaternion.identity;

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }
		public Vector3 position
		{
			get { return (object)parentT == null ? lpos : parentT.TransformPoint(lpos); }
			set { lpos = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return (object)parentT == null ? lrot : parentT.rotation * lrot; }
			set { lrot = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 lossyScale { get { return (object)parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Transform parent { get { return parentT; } }
		public Transform root { get { return (object)parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		/// <summary>
		/// Private here, while Unity's InverseTransformPoint is public; an axis whose world scale
		/// is zero maps to 0 instead of dividing by zero.
		/// </summary>
		Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, d = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
		}

		internal void CopyLocal(Transform from) { lpos = from.lpos; lrot = from.lrot; lscale = from.lscale; }

		// The world position, rotation and scale stay as they were.
		public void SetParent(Transform p)
		{
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool wasActive = go.activeInHierarchy;
			if ((object)parentT != null) parentT.children.Remove(this);
			parentT = p;
			if ((object)p != null) p.children.Add(this);
			position = wp;
			rotation = wr;
			Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
			lscale = new Vector3(ps.x == 0 ? 0 : ws.x / ps.x, ps.y == 0 ? 0 : ws.y / ps.y, ps.z == 0 ? 0 : ws.z / ps.z);
			Engine.HierarchyActiveChanged(go, wasActive);
		}

		public Transform GetChild(int index) { return children[index]; }

		// A child by name, or a path of names separated by '/'.
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.go.name == part);
				if ((object)t == null) return null;
			}
			return t;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, Vector3.up);
		}
	}

	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// Plain fields in this stub, where Unity's anchoredPosition and sizeDelta are properties
		/// that move and resize the rect; here setting them changes nothing else.
		/// </summary>
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}
}
