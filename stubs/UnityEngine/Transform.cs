// Stand-in for the Unity engine: Transform (hierarchy, local and world placement) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only Self is declared, unlike Unity's Space, which also has World = 0; Rotate turns in world
	/// space for any value other than Self.
	/// </summary>
	public enum Space { Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPositionValue;
		Quaternion localRotationValue = Quaternion.identity;
		Vector3 localScaleValue = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { Check(); return localPositionValue; } set { Check(); localPositionValue = value; } }

		public Quaternion localRotation { get { Check(); return localRotationValue; } set { Check(); localRotationValue = value; } }

		public Vector3 localScale { get { Check(); return localScaleValue; } set { Check(); localScaleValue = value; } }

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 right { get { return rotation * Vector3.right; } }

		internal Vector3 up { get { return rotation * Vector3.up; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return parentValue == null ? local : parentValue.localToWorldMatrix * local;
			}
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = localRotation * Vector3.Scale(localScale, position) + localPosition;
			return parentValue == null ? p : parentValue.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = (parentValue == null ? position : parentValue.InverseTransformPoint(position)) - localPosition;
			return Divide(Quaternion.Inverse(localRotation) * p, localScale);
		}

		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		public Vector3 TransformVector(Vector3 vector)
		{
			Vector3 v = localRotation * Vector3.Scale(localScale, vector);
			return parentValue == null ? v : parentValue.TransformVector(v);
		}

		static Vector3 Divide(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
				localRotation = localRotation * q;
			else
				rotation = q * rotation;
		}

		public Transform parent { get { Check(); return parentValue; } }

		public Transform root { get { Transform t = this; while (t.parentValue != null) t = t.parentValue; return t; } }

		public int childCount { get { Check(); return children.Count; } }

		public Transform GetChild(int index) { Check(); return children[index]; }

		internal bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.parentValue)
				if (t == parent)
					return true;
			return false;
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Check();
			if (parent == parentValue || (parent != null && parent.IsChildOf(this)))
				return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = go.activeInHierarchy;
			SetParentQuiet(parent);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				localScale = parent == null ? scale : Divide(scale, parent.lossyScale);
			}
			if (wasActive != go.activeInHierarchy)
				Runtime.ActivationChanged(go, !wasActive);
		}

		internal void SetParentQuiet(Transform parent)
		{
			if (parentValue != null)
				parentValue.children.Remove(this);
			parentValue = parent;
			if (parent != null)
				parent.children.Add(this);
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.go.objectName == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++)
				yield return children[i];
		}
	}

	public sealed class RectTransform : Transform
	{
		internal RectTransform() { }

		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// Kept on its own: unlike Unity, setting anchoredPosition does not move localPosition or
		/// position.
		/// </summary>
		public Vector2 anchoredPosition { get; set; }

		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
	}

	public static class RectTransformUtility
	{
		// As for a Screen Space Overlay canvas, whose rects are placed in screen pixels (the game passes no camera).
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			// Unlike Unity, cam is ignored and the call always returns true; Unity projects
			// through a given camera and returns false when the ray misses the rect's plane.
			Vector3 p = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
			localPoint = new Vector2(p.x, p.y);
			return true;
		}
	}
}
