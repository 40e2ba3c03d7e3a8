// Stand-in for UnityEngine.Transform (engine host, not rebuilt): hierarchy and local/world pose composition.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Position, rotation and scale of a GameObject, relative to its parent.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentRaw;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		internal Transform() { }

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }

		public Vector3 position
		{
			get => parentRaw != null ? parentRaw.TransformPoint(lp) : lp;
			set => lp = parentRaw != null ? parentRaw.InverseTransformPoint(value) : value;
		}
		public Quaternion rotation
		{
			get => parentRaw != null ? parentRaw.rotation * lr : lr;
			set => lr = parentRaw != null ? Quaternion.Inverse(parentRaw.rotation) * value : value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// This stub multiplies the parents' scales axis by axis and ignores their rotations, so it
		/// differs from Unity's lossyScale under a rotated parent with unequal scale on its axes.
		/// </summary>
		public Vector3 lossyScale => parentRaw != null ? Vector3.Scale(parentRaw.lossyScale, ls) : ls;
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

		/// <summary>Setting the parent keeps the world pose, as Unity's setter does.</summary>
		public Transform parent
		{
			get => parentRaw;
			set
			{
				if (ReferenceEquals(value, parentRaw)) return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool wasActive = go.activeInHierarchy;
				SetParentRaw(value);
				position = p;
				rotation = r;
				localScale = value != null ? Div(s, value.lossyScale) : s;
				if (wasActive != go.activeInHierarchy) Engine.Refresh(go);
			}
		}
		internal void SetParentRaw(Transform p)
		{
			parentRaw?.children.Remove(this);
			parentRaw = p;
			p?.children.Add(this);
		}
		static Vector3 Div(Vector3 a, Vector3 b) =>
			new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);

		public Transform root => parentRaw != null ? parentRaw.root : this;
		public int childCount => children.Count;
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list in this stub,
		/// whereas Unity throws a UnityException ("Transform child out of bounds").
		/// </summary>
		public Transform GetChild(int index) => children[index];
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.go.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.parent = null; }
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = lp + lr * Vector3.Scale(ls, p);
			return parentRaw != null ? parentRaw.TransformPoint(q) : q;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentRaw != null) p = parentRaw.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(lr) * (p - lp), ls);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public void Rotate(Vector3 eulerAngles) => Rotate(eulerAngles, Space.Self);
		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) lr = lr * q;
			else rotation = q * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
