// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy with real parent-child composition of position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 localPositionValue;
		internal Quaternion localRotationValue = new Quaternion(0, 0, 0, 1);
		internal Vector3 localScaleValue = new Vector3(1, 1, 1);

		internal static RectTransform ReplaceWithRect(GameObject go)
		{
			Transform old = go.transformComponent;
			var rt = new RectTransform();
			rt.localPositionValue = old.localPositionValue; rt.localRotationValue = old.localRotationValue; rt.localScaleValue = old.localScaleValue;
			rt.parentValue = old.parentValue;
			if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = rt;
			foreach (var c in old.children) { c.parentValue = rt; rt.children.Add(c); }
			old.children.Clear(); old.parentValue = null;
			rt.gameObject = go;
			go.components[go.components.IndexOf(old)] = rt;
			go.transformComponent = rt;
			old.destroyed = true;
			return rt;
		}

		public Transform parent { get { return parentValue; } set { SetParent(value, true); } }
		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == this || (parent != null && parent.IsChildOf(this))) return;
			Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
			bool before = gameObject.activeInHierarchy;
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = parent;
			if (parent != null) parent.children.Add(this);
			if (worldPositionStays)
			{
				rotation = wr;
				position = wp;
				Vector3 ps = parent == null ? new Vector3(1, 1, 1) : parent.lossyScale;
				localScaleValue = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			bool after = gameObject.activeInHierarchy;
			if (before != after && gameObject.InScene) World.HierarchyActivationChanged(gameObject, after);
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Transform root { get { Transform t = this; while (t.parentValue != null) t = t.parentValue; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
		public bool IsChildOf(Transform parent) { for (Transform t = this; t != null; t = t.parentValue) if (t == parent) return true; return false; }
		public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null, true); }

		// Find/FindChild: a child by name, or a descendant by "a/b/c" path; a named child that no scene or prefab here holds comes back as a blank placeholder.
		public Transform Find(string name) { return FindExisting(name) ?? Placeholders.Child(this, name); }
		internal Transform FindExisting(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (var c in t.children) if (c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public int GetSiblingIndex() { return parentValue == null ? World.RootIndex(this) : parentValue.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			// Root objects keep their order in this stub; Unity's SetSiblingIndex also reorders
			// the scene's root objects.
			if (parentValue == null) return;
			var list = parentValue.children;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = Q.Normalize(value); } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }
		public Vector3 localEulerAngles { get { return Q.ToEuler(localRotationValue); } set { localRotationValue = Q.Euler(value); } }

		public Vector3 position
		{
			get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
			set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentValue == null ? localRotationValue : Q.Mul(parentValue.rotation, localRotationValue); }
			set { localRotationValue = Q.Normalize(parentValue == null ? value : Q.Mul(Q.Inverse(parentValue.rotation), value)); }
		}
		public Vector3 eulerAngles { get { return Q.ToEuler(rotation); } set { rotation = Q.Euler(value); } }
		/// <summary>
		/// Multiplies scales axis by axis and ignores the parents' rotations; Unity's lossy scale
		/// differs when a rotated parent is scaled unevenly.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				if (parentValue == null) return localScaleValue;
				Vector3 p = parentValue.lossyScale;
				return new Vector3(p.x * localScaleValue.x, p.y * localScaleValue.y, p.z * localScaleValue.z);
			}
		}
		public Vector3 right { get { return Q.Rotate(rotation, new Vector3(1, 0, 0)); } }
		public Vector3 up { get { return Q.Rotate(rotation, new Vector3(0, 1, 0)); } }
		public Vector3 forward { get { return Q.Rotate(rotation, new Vector3(0, 0, 1)); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 s = new Vector3(p.x * localScaleValue.x, p.y * localScaleValue.y, p.z * localScaleValue.z);
			Vector3 local = Add(Q.Rotate(localRotationValue, s), localPositionValue);
			return parentValue == null ? local : parentValue.TransformPoint(local);
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = parentValue == null ? p : parentValue.InverseTransformPoint(p);
			Vector3 r = Q.Rotate(Q.Inverse(localRotationValue), Sub(local, localPositionValue));
			return new Vector3(Div(r.x, localScaleValue.x), Div(r.y, localScaleValue.y), Div(r.z, localScaleValue.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return Q.Rotate(rotation, d); }
		public Vector3 InverseTransformDirection(Vector3 d) { return Q.Rotate(Q.Inverse(rotation), d); }
		public Vector3 TransformVector(Vector3 v) { return Sub(TransformPoint(v), TransformPoint(new Vector3(0, 0, 0))); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) { position = Add(position, relativeTo == Space.World ? translation : TransformDirection(translation)); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Translate(Vector3 translation, Transform relativeTo) { position = Add(position, relativeTo == null ? translation : relativeTo.TransformDirection(translation)); }

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Q.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRotation = Q.Mul(localRotationValue, q);
			else rotation = Q.Mul(q, rotation);
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Q.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) localRotation = Q.Mul(localRotationValue, q);
			else rotation = Q.Mul(q, rotation);
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Q.AngleAxis(angle, axis);
			position = Add(point, Q.Rotate(q, Sub(position, point)));
			rotation = Q.Mul(q, rotation);
		}
		public void LookAt(Transform target) { LookAt(target.position, new Vector3(0, 1, 0)); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, new Vector3(0, 1, 0)); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 f = Sub(worldPosition, position);
			if (f.x == 0 && f.y == 0 && f.z == 0) return;
			rotation = Q.LookRotation(f, worldUp);
		}

		internal static Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		internal static Vector3 Sub(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	// Quaternion math the transforms need (kept here so the hierarchy does not depend on the value types' members).
	internal static class Q
	{
		const double Deg = Math.PI / 180.0;
		public static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		public static Quaternion Normalize(Quaternion q)
		{
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return m < 1e-6f ? new Quaternion(0, 0, 0, 1) : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}
		public static Vector3 Rotate(Quaternion q, Vector3 v)
		{
			Quaternion r = Mul(Mul(q, new Quaternion(v.x, v.y, v.z, 0)), Inverse(q));
			return new Vector3(r.x, r.y, r.z);
		}
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double m = Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			if (m < 1e-9) return new Quaternion(0, 0, 0, 1);
			double h = angle * Deg * 0.5, s = Math.Sin(h) / m;
			return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(h));
		}
		// Unity's order: rotate about Z, then X, then Y.
		public static Quaternion Euler(Vector3 e)
		{
			return Normalize(Mul(Mul(AngleAxis(e.y, new Vector3(0, 1, 0)), AngleAxis(e.x, new Vector3(1, 0, 0))), AngleAxis(e.z, new Vector3(0, 0, 1))));
		}
		public static Vector3 ToEuler(Quaternion q)
		{
			double sinX = 2.0 * (q.w * q.x - q.y * q.z);
			sinX = Math.Max(-1.0, Math.Min(1.0, sinX));
			double x = Math.Asin(sinX), y, z;
			if (Math.Abs(sinX) < 0.9999)
			{
				y = Math.Atan2(2.0 * (q.w * q.y + q.x * q.z), 1.0 - 2.0 * (q.x * q.x + q.y * q.y));
				z = Math.Atan2(2.0 * (q.w * q.z + q.x * q.y), 1.0 - 2.0 * (q.x * q.x + q.z * q.z));
			}
			else
			{
				y = Math.Atan2(-2.0 * (q.x * q.z - q.w * q.y), 1.0 - 2.0 * (q.y * q.y + q.z * q.z));
				z = 0;
			}
			return new Vector3(Wrap(x / Deg), Wrap(y / Deg), Wrap(z / Deg));
		}
		static float Wrap(double a) { a %= 360.0; if (a < 0) a += 360.0; if (a >= 359.9999) a = 0; return (float)a; }
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 f = Norm(forward);
			Vector3 r = Norm(Cross(up, f));
			if (r.x == 0 && r.y == 0 && r.z == 0) r = new Vector3(1, 0, 0);
			Vector3 u = Cross(f, r);
			double m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			double tr = m00 + m11 + m22;
			double qw, qx, qy, qz;
			if (tr > 0) { double s = Math.Sqrt(tr + 1.0) * 2; qw = 0.25 * s; qx = (m21 - m12) / s; qy = (m02 - m20) / s; qz = (m10 - m01) / s; }
			else if (m00 > m11 && m00 > m22) { double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2; qw = (m21 - m12) / s; qx = 0.25 * s; qy = (m01 + m10) / s; qz = (m02 + m20) / s; }
			else if (m11 > m22) { double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2; qw = (m02 - m20) / s; qx = (m01 + m10) / s; qy = 0.25 * s; qz = (m12 + m21) / s; }
			else { double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2; qw = (m10 - m01) / s; qx = (m02 + m20) / s; qy = (m12 + m21) / s; qz = 0.25 * s; }
			return Normalize(new Quaternion((float)qx, (float)qy, (float)qz, (float)qw));
		}
		static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		static Vector3 Norm(Vector3 v) { float m = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z); return m < 1e-9f ? new Vector3(0, 0, 0) : new Vector3(v.x / m, v.y / m, v.z / m); }
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

		Vector2 ParentSize()
		{
			var p = parentValue as RectTransform;
			if (p == null) return new Vector2(0, 0);
			Rect r = p.rect;
			return new Vector2(r.width, r.height);
		}
		// The point of the parent's rect (in the parent's local space) that anchoredPosition is measured from.
		Vector2 AnchorReference()
		{
			var p = parentValue as RectTransform;
			if (p == null) return new Vector2(0, 0);
			Rect r = p.rect;
			float ax = anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x, ay = anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y;
			return new Vector2(r.x + r.width * ax, r.y + r.height * ay);
		}
		public Vector2 anchoredPosition
		{
			get { Vector2 a = AnchorReference(); return new Vector2(localPositionValue.x - a.x, localPositionValue.y - a.y); }
			set { Vector2 a = AnchorReference(); localPositionValue = new Vector3(value.x + a.x, value.y + a.y, localPositionValue.z); }
		}
		public Vector3 anchoredPosition3D
		{
			get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPositionValue.z); }
			set { anchoredPosition = new Vector2(value.x, value.y); localPositionValue = new Vector3(localPositionValue.x, localPositionValue.y, value.z); }
		}
		public Rect rect
		{
			get
			{
				Vector2 ps = ParentSize();
				float w = sizeDelta.x + ps.x * (anchorMax.x - anchorMin.x), h = sizeDelta.y + ps.y * (anchorMax.y - anchorMin.y);
				return new Rect(-pivot.x * w, -pivot.y * h, w, h);
			}
		}
		public Vector2 offsetMin
		{
			get { Vector2 a = anchoredPosition; return new Vector2(a.x - sizeDelta.x * pivot.x, a.y - sizeDelta.y * pivot.y); }
			set
			{
				Vector2 d = new Vector2(value.x - offsetMin.x, value.y - offsetMin.y);
				sizeDelta = new Vector2(sizeDelta.x - d.x, sizeDelta.y - d.y);
				Vector2 a = anchoredPosition;
				anchoredPosition = new Vector2(a.x + d.x * (1 - pivot.x), a.y + d.y * (1 - pivot.y));
			}
		}
		public Vector2 offsetMax
		{
			get { Vector2 a = anchoredPosition; return new Vector2(a.x + sizeDelta.x * (1 - pivot.x), a.y + sizeDelta.y * (1 - pivot.y)); }
			set
			{
				Vector2 d = new Vector2(value.x - offsetMax.x, value.y - offsetMax.y);
				sizeDelta = new Vector2(sizeDelta.x + d.x, sizeDelta.y + d.y);
				Vector2 a = anchoredPosition;
				anchoredPosition = new Vector2(a.x + d.x * pivot.x, a.y + d.y * pivot.y);
			}
		}
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Vector2 ps = ParentSize();
			if (axis == Axis.Horizontal) sizeDelta = new Vector2(size - ps.x * (anchorMax.x - anchorMin.x), sizeDelta.y);
			else sizeDelta = new Vector2(sizeDelta.x, size - ps.y * (anchorMax.y - anchorMin.y));
		}
		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = new Vector3(r.x, r.y, 0);
			fourCornersArray[1] = new Vector3(r.x, r.y + r.height, 0);
			fourCornersArray[2] = new Vector3(r.x + r.width, r.y + r.height, 0);
			fourCornersArray[3] = new Vector3(r.x + r.width, r.y, 0);
		}
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			GetLocalCorners(fourCornersArray);
			for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
		}
	}
}
