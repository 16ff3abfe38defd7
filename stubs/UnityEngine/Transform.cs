// Plain stand-in for Unity's Transform (world position composes parents' position, rotation and scale; rotations as quaternions; no parent loops).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		internal Transform p;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		public Transform parent { get => p; set => SetParent(value, true); }

		public void SetParent(Transform value, bool worldPositionStays = true)
		{
			if (ReferenceEquals(value, p)) return;
			for (var t = value; t != null; t = t.p) if (ReferenceEquals(t, this)) return;
			Vector3 pos = position, scale = lossyScale;
			var rot = rotation;
			bool was = gameObject.activeInHierarchy;
			p?.children.Remove(this);
			p = value;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				localScale = p == null ? scale : Div(scale, p.lossyScale);
			}
			Engine.Changed(gameObject, was);
		}

		public Vector3 position
		{
			get => p == null ? localPosition : p.ToWorld(localPosition);
			set => localPosition = p == null ? value : p.ToLocal(value);
		}

		Vector3 ToWorld(Vector3 v)
		{
			v = localPosition + localRotation * Vector3.Scale(localScale, v);
			return p == null ? v : p.ToWorld(v);
		}

		Vector3 ToLocal(Vector3 v) => Div(Quaternion.Inverse(localRotation) * ((p == null ? v : p.ToLocal(v)) - localPosition), localScale);

		public Vector3 lossyScale => p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);

		public Quaternion rotation
		{
			get => p == null ? localRotation : p.rotation * localRotation;
			set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			var q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Matches only direct children by exact name; Unity's Find also accepts slash-separated
		/// paths to deeper descendants.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
	}
}
