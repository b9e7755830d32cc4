// Stand-in for the engine's GameObject: a named, activatable holder of components with a Transform in a real hierarchy.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal Scene sceneValue;
		internal bool isPrefabAsset;
		private bool activeSelfValue = true;
		private string tagValue = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			this.sceneValue = SceneManager.SceneForNewObjects;
			this.transformComponent = new Transform();
			this.AttachComponent(this.transformComponent);
			EngineLoop.RegisterGameObject(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type type in components)
			{
				this.AddComponent(type);
			}
		}

		// True for a prefab made by EngineLoop.CreatePrefab (and everything under it): it is in no scene and gets no messages.
		internal bool IsAsset
		{
			get { return this.transformComponent.root.gameObject.isPrefabAsset; }
		}

		public Transform transform
		{
			get { return this.transformComponent; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Scene scene
		{
			get { return this.transform.root.gameObject.sceneValue; }
		}

		/// <summary>
		/// Any int is stored here. Unity only accepts layers 0 to 31 and gives an error for
		/// anything else.
		/// </summary>
		public int layer { get; set; }

		public string tag
		{
			get { return this.tagValue; }
			// Any string is stored here, and null becomes "Untagged". Unity throws when the tag is
			// not defined in the project's tag list.
			set { this.tagValue = value ?? "Untagged"; }
		}

		public bool CompareTag(string tag)
		{
			return this.tagValue == tag;
		}

		public bool activeSelf
		{
			get { return this.activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!this.activeSelfValue)
				{
					return false;
				}
				Transform parent = this.transformComponent.parentTransform;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (this.activeSelfValue == value || this.isDestroyed)
			{
				return;
			}
			Transform parent = this.transformComponent.parentTransform;
			bool parentActive = parent == null || parent.gameObject.activeInHierarchy;
			this.activeSelfValue = value;
			if (parentActive)
			{
				EngineLoop.HierarchyActiveChanged(this, value);
			}
		}

		internal void AttachComponent(Component component)
		{
			component.gameObjectValue = this;
			this.components.Add(component);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)this.AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
			{
				return this.ReplaceTransform(componentType);
			}
			foreach (object attribute in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent require = (RequireComponent)attribute;
				foreach (Type required in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (required != null && !required.IsAbstract && this.GetComponent(required) == null)
					{
						this.AddComponent(required);
					}
				}
			}
			// Only RequireComponent is honoured. A type marked DisallowMultipleComponent gets a
			// second instance here, while Unity refuses it and returns null.
			Component component = (Component)Activator.CreateInstance(componentType, true);
			this.AttachComponent(component);
			EngineLoop.ComponentAdded(component);
			return component;
		}

		private Component ReplaceTransform(Type transformType)
		{
			if (transformType.IsInstanceOfType(this.transformComponent))
			{
				return this.transformComponent;
			}
			Transform old = this.transformComponent;
			Transform replacement = (Transform)Activator.CreateInstance(transformType, true);
			replacement.CopyFrom(old);
			replacement.gameObjectValue = this;
			int index = this.components.IndexOf(old);
			this.components[index] = replacement;
			this.transformComponent = replacement;
			old.isDestroyed = true;
			return replacement;
		}

		public T GetComponent<T>()
		{
			return (T)(object)this.GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in this.components)
			{
				if (!component.isDestroyed && type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			this.CollectComponents(typeof(T), result);
			return result.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			this.CollectComponents(typeof(T), results);
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> result = new List<Component>();
			this.CollectComponents(type, result);
			return result.ToArray();
		}

		internal void CollectComponents<T>(Type type, List<T> results)
		{
			foreach (Component component in this.components)
			{
				if (!component.isDestroyed && type.IsInstanceOfType(component))
				{
					results.Add((T)(object)component);
				}
			}
		}

		public T GetComponentInChildren<T>()
		{
			return this.GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)this.GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type)
		{
			return this.GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (includeInactive || this.activeInHierarchy)
			{
				Component own = this.GetComponent(type);
				if (own != null)
				{
					return own;
				}
			}
			foreach (Transform child in this.transformComponent.children)
			{
				Component found = child.gameObject.GetComponentInChildren(type, includeInactive);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return this.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> result = new List<T>();
			this.CollectInChildren(typeof(T), includeInactive, result);
			return result.ToArray();
		}

		public void GetComponentsInChildren<T>(List<T> results)
		{
			this.GetComponentsInChildren(false, results);
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			this.CollectInChildren(typeof(T), includeInactive, results);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> result = new List<Component>();
			this.CollectInChildren(type, includeInactive, result);
			return result.ToArray();
		}

		internal void CollectInChildren<T>(Type type, bool includeInactive, List<T> results)
		{
			if (includeInactive || this.activeInHierarchy)
			{
				this.CollectComponents(type, results);
			}
			foreach (Transform child in this.transformComponent.children)
			{
				child.gameObject.CollectInChildren(type, includeInactive, results);
			}
		}

		public T GetComponentInParent<T>()
		{
			return this.GetComponentInParent<T>(false);
		}

		public T GetComponentInParent<T>(bool includeInactive)
		{
			return (T)(object)this.GetComponentInParent(typeof(T), includeInactive);
		}

		public Component GetComponentInParent(Type type, bool includeInactive = false)
		{
			for (Transform t = this.transformComponent; t != null; t = t.parentTransform)
			{
				if (includeInactive || t.gameObject.activeInHierarchy)
				{
					Component found = t.gameObject.GetComponent(type);
					if (found != null)
					{
						return found;
					}
				}
			}
			return null;
		}

		public T[] GetComponentsInParent<T>()
		{
			return this.GetComponentsInParent<T>(false);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> result = new List<T>();
			for (Transform t = this.transformComponent; t != null; t = t.parentTransform)
			{
				if (includeInactive || t.gameObject.activeInHierarchy)
				{
					t.gameObject.CollectComponents(typeof(T), result);
				}
			}
			return result.ToArray();
		}
	}
}
