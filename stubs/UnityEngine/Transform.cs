// Stands in for UnityEngine.Transform and RectTransform: the parent/child tree with local and world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// lossyScale here is the component-wise product of the local scales and ignores rotation,
		/// while Unity derives it from the world matrix, so under a rotated parent with uneven
		/// scale the two give different values.
		/// </summary>
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		static Vector3 Inv(Vector3 s) { return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z); }
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return Vector3.Scale(Inv(lossyScale), Quaternion.Inverse(rotation) * (p - position)); }
		public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentT) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Engine.ChangeHierarchy(gameObject, () =>
			{
				if (parentT != null) parentT.children.Remove(this);
				parentT = p;
				if (p != null) p.children.Add(this);
			});
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			localScale = parentT == null ? scale : Vector3.Scale(scale, Inv(parentT.lossyScale));
		}
		internal void ToRect()
		{
			RectTransform r = new RectTransform { localPosition = localPosition, localRotation = localRotation, localScale = localScale, parentT = parentT, go = go };
			if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = r;
			foreach (Transform c in children) c.parentT = r;
			r.children.AddRange(children);
			go.comps[go.comps.IndexOf(this)] = r;
			Engine.components[Engine.components.IndexOf(this)] = r;
			go.transform = r;
			destroyed = true;
		}
		internal void Unlink() { if (parentT != null) parentT.children.Remove(this); parentT = null; }
		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
		public void SetAsFirstSibling()
		{
			if (parentT == null) return;
			parentT.children.Remove(this);
			parentT.children.Insert(0, this);
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
	}
}
