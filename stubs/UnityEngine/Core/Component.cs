// Stand-in for the engine's Component: a part of a GameObject; lookups forward to its GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectValue;

		public GameObject gameObject
		{
			get { return this.gameObjectValue; }
		}

		public Transform transform
		{
			get { return this.gameObjectValue.transformComponent; }
		}

		public string tag
		{
			get { return this.gameObjectValue.tag; }
			set { this.gameObjectValue.tag = value; }
		}

		internal override string GetObjectName()
		{
			return this.gameObjectValue != null ? this.gameObjectValue.name : base.GetObjectName();
		}

		internal override void SetObjectName(string value)
		{
			if (this.gameObjectValue != null)
			{
				this.gameObjectValue.name = value;
			}
			else
			{
				base.SetObjectName(value);
			}
		}

		public bool CompareTag(string tag)
		{
			return this.gameObjectValue.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return this.gameObjectValue.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return this.gameObjectValue.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return this.gameObjectValue.GetComponents<T>();
		}

		public void GetComponents<T>(List<T> results)
		{
			this.gameObjectValue.GetComponents(results);
		}

		public Component[] GetComponents(Type type)
		{
			return this.gameObjectValue.GetComponents(type);
		}

		public T GetComponentInChildren<T>()
		{
			return this.gameObjectValue.GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return this.gameObjectValue.GetComponentInChildren<T>(includeInactive);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			return this.gameObjectValue.GetComponentInChildren(type, includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return this.gameObjectValue.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return this.gameObjectValue.GetComponentsInChildren<T>(includeInactive);
		}

		public void GetComponentsInChildren<T>(List<T> results)
		{
			this.gameObjectValue.GetComponentsInChildren(false, results);
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			this.gameObjectValue.GetComponentsInChildren(includeInactive, results);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return this.gameObjectValue.GetComponentsInChildren(type, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return this.gameObjectValue.GetComponentInParent<T>(false);
		}

		public T GetComponentInParent<T>(bool includeInactive)
		{
			return this.gameObjectValue.GetComponentInParent<T>(includeInactive);
		}

		public Component GetComponentInParent(Type type, bool includeInactive = false)
		{
			return this.gameObjectValue.GetComponentInParent(type, includeInactive);
		}

		public T[] GetComponentsInParent<T>()
		{
			return this.gameObjectValue.GetComponentsInParent<T>(false);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			return this.gameObjectValue.GetComponentsInParent<T>(includeInactive);
		}
	}
}
