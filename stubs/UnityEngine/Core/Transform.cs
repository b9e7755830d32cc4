// Stand-in for the engine's Transform: keeps a real hierarchy; world values are computed through the parents' TRS; draws nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		private Vector3 localPositionValue = Vector3.zero;
		private Quaternion localRotationValue = Quaternion.identity;
		private Vector3 localScaleValue = Vector3.one;

		internal Transform()
		{
		}

		internal virtual void CopyFrom(Transform other)
		{
			this.localPositionValue = other.localPositionValue;
			this.localRotationValue = other.localRotationValue;
			this.localScaleValue = other.localScaleValue;
			this.parentTransform = other.parentTransform;
			this.children.AddRange(other.children);
			foreach (Transform child in this.children)
			{
				child.parentTransform = this;
			}
			if (this.parentTransform != null)
			{
				int index = this.parentTransform.children.IndexOf(other);
				this.parentTransform.children[index] = this;
			}
			other.children.Clear();
			other.parentTransform = null;
			this.hasChanged = true;
		}

		public bool hasChanged { get; set; }

		// ---- hierarchy ----

		public Transform parent
		{
			get { return this.parentTransform; }
			set { this.SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null)
				{
					t = t.parentTransform;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return this.children.Count; }
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException here, where
			// Unity throws a UnityException.
			return this.children[index];
		}

		public void SetParent(Transform p)
		{
			this.SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this.parentTransform)
			{
				return;
			}
			if (p != null && p.IsChildOf(this))
			{
				Debug.LogError("Cannot make a Transform a child of itself or of one of its children.");
				return;
			}
			Vector3 worldPosition = this.position;
			Quaternion worldRotation = this.rotation;
			Vector3 worldScale = this.lossyScale;
			bool wasActive = this.gameObject.activeInHierarchy;
			SceneManagement.Scene oldScene = this.gameObject.scene;
			if (this.parentTransform != null)
			{
				this.parentTransform.children.Remove(this);
			}
			else
			{
				EngineLoop.RootRemoved(this.gameObject);
			}
			this.parentTransform = p;
			if (p != null)
			{
				p.children.Add(this);
			}
			else
			{
				this.gameObject.sceneValue = oldScene;
				EngineLoop.RootAdded(this.gameObject);
			}
			if (worldPositionStays)
			{
				this.position = worldPosition;
				this.rotation = worldRotation;
				Vector3 parentScale = p != null ? p.lossyScale : Vector3.one;
				this.localScaleValue = new Vector3(
					Transform.SafeDivide(worldScale.x, parentScale.x),
					Transform.SafeDivide(worldScale.y, parentScale.y),
					Transform.SafeDivide(worldScale.z, parentScale.z));
			}
			this.MarkChanged();
			bool nowActive = this.gameObject.activeInHierarchy;
			if (wasActive != nowActive)
			{
				EngineLoop.HierarchyActiveChanged(this.gameObject, nowActive);
			}
		}

		private static float SafeDivide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.parentTransform)
			{
				if (t == parent)
				{
					return true;
				}
			}
			return false;
		}

		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public int GetSiblingIndex()
		{
			return this.parentTransform != null ? this.parentTransform.children.IndexOf(this) : EngineLoop.RootSiblingIndex(this.gameObject);
		}

		public void SetSiblingIndex(int index)
		{
			if (this.parentTransform == null)
			{
				EngineLoop.SetRootSiblingIndex(this.gameObject, index);
				return;
			}
			List<Transform> siblings = this.parentTransform.children;
			siblings.Remove(this);
			if (index < 0)
			{
				index = 0;
			}
			if (index > siblings.Count)
			{
				index = siblings.Count;
			}
			siblings.Insert(index, this);
		}

		public void SetAsFirstSibling()
		{
			this.SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			this.SetSiblingIndex(int.MaxValue);
		}

		public void DetachChildren()
		{
			foreach (Transform child in this.children.ToArray())
			{
				child.SetParent(null, true);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return this.children.ToArray().GetEnumerator();
		}

		internal IEnumerable<Transform> EnumerateSubtree()
		{
			yield return this;
			foreach (Transform child in this.children.ToArray())
			{
				foreach (Transform t in child.EnumerateSubtree())
				{
					yield return t;
				}
			}
		}

		private void MarkChanged()
		{
			foreach (Transform t in this.EnumerateSubtree())
			{
				t.hasChanged = true;
			}
		}

		// ---- local values ----

		public Vector3 localPosition
		{
			get { return this.localPositionValue; }
			set
			{
				this.localPositionValue = value;
				this.MarkChanged();
			}
		}

		public Quaternion localRotation
		{
			get { return this.localRotationValue; }
			set
			{
				this.localRotationValue = Quaternion.Normalize(value);
				this.MarkChanged();
			}
		}

		public Vector3 localScale
		{
			get { return this.localScaleValue; }
			set
			{
				this.localScaleValue = value;
				this.MarkChanged();
			}
		}

		public Vector3 localEulerAngles
		{
			get { return this.localRotationValue.eulerAngles; }
			set { this.localRotation = Quaternion.Euler(value); }
		}

		// ---- world values ----

		public Vector3 position
		{
			get { return this.parentTransform == null ? this.localPositionValue : this.parentTransform.TransformPoint(this.localPositionValue); }
			set { this.localPosition = this.parentTransform == null ? value : this.parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return this.parentTransform == null ? this.localRotationValue : this.parentTransform.rotation * this.localRotationValue; }
			set { this.localRotation = this.parentTransform == null ? value : Quaternion.Inverse(this.parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return this.rotation.eulerAngles; }
			set { this.rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return this.parentTransform == null ? this.localScaleValue : Vector3.Scale(this.parentTransform.lossyScale, this.localScaleValue); }
		}

		public Vector3 right
		{
			get { return this.rotation * Vector3.right; }
			set { this.rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return this.rotation * Vector3.up; }
			set { this.rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 forward
		{
			get { return this.rotation * Vector3.forward; }
			set { this.rotation = Quaternion.LookRotation(value); }
		}

		public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
		{
			this.rotation = rotation;
			this.position = position;
		}

		// ---- conversions (exact composition of the parents' TRS) ----

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 inParent = this.localPositionValue + this.localRotationValue * Vector3.Scale(this.localScaleValue, position);
			return this.parentTransform == null ? inParent : this.parentTransform.TransformPoint(inParent);
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return this.TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 inParent = this.parentTransform == null ? position : this.parentTransform.InverseTransformPoint(position);
			Vector3 unrotated = Quaternion.Inverse(this.localRotationValue) * (inParent - this.localPositionValue);
			return Transform.InverseScale(unrotated, this.localScaleValue);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return this.rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(this.rotation) * direction;
		}

		public Vector3 TransformVector(Vector3 vector)
		{
			Vector3 inParent = this.localRotationValue * Vector3.Scale(this.localScaleValue, vector);
			return this.parentTransform == null ? inParent : this.parentTransform.TransformVector(inParent);
		}

		public Vector3 InverseTransformVector(Vector3 vector)
		{
			Vector3 inParent = this.parentTransform == null ? vector : this.parentTransform.InverseTransformVector(vector);
			return Transform.InverseScale(Quaternion.Inverse(this.localRotationValue) * inParent, this.localScaleValue);
		}

		private static Vector3 InverseScale(Vector3 v, Vector3 scale)
		{
			return new Vector3(Transform.SafeDivide(v.x, scale.x), Transform.SafeDivide(v.y, scale.y), Transform.SafeDivide(v.z, scale.z));
		}

		// ---- motion ----

		public void Translate(Vector3 translation)
		{
			this.Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			this.position += relativeTo == Space.World ? translation : this.TransformDirection(translation);
		}

		public void Translate(float x, float y, float z)
		{
			this.Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Translate(float x, float y, float z, Space relativeTo)
		{
			this.Translate(new Vector3(x, y, z), relativeTo);
		}

		public void Rotate(Vector3 eulers)
		{
			this.Rotate(eulers, Space.Self);
		}

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion delta = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
			{
				this.localRotation = this.localRotationValue * delta;
			}
			else
			{
				this.rotation = delta * this.rotation;
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			this.Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			this.Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			this.Rotate(axis, angle, Space.Self);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self)
			{
				this.localRotation = this.localRotationValue * Quaternion.AngleAxis(angle, axis);
			}
			else
			{
				this.rotation = Quaternion.AngleAxis(angle, axis) * this.rotation;
			}
		}
	}
}
