// Stand-in for the engine's Object: base of everything the engine owns; a destroyed object compares equal to null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int nextInstanceId = 1;

		private string objectName = string.Empty;
		private readonly int instanceId;
		internal bool isDestroyed;

		public Object()
		{
			this.instanceId = Object.nextInstanceId++;
		}

		public string name
		{
			get { return this.GetObjectName(); }
			set { this.SetObjectName(value); }
		}

		public HideFlags hideFlags { get; set; }

		internal virtual string GetObjectName()
		{
			return this.objectName;
		}

		internal virtual void SetObjectName(string value)
		{
			this.objectName = value;
		}

		public int GetInstanceID()
		{
			return this.instanceId;
		}

		public override int GetHashCode()
		{
			return this.instanceId;
		}

		public override bool Equals(object other)
		{
			Object otherObject = other as Object;
			if (otherObject == null && other != null && !(other is Object))
			{
				return false;
			}
			return Object.CompareBaseObjects(this, otherObject);
		}

		public override string ToString()
		{
			return this.name + " (" + this.GetType().FullName + ")";
		}

		private static bool IsAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.isDestroyed;
		}

		private static bool CompareBaseObjects(Object lhs, Object rhs)
		{
			bool lhsNull = !Object.IsAlive(lhs);
			bool rhsNull = !Object.IsAlive(rhs);
			if (lhsNull && rhsNull)
			{
				return true;
			}
			if (lhsNull || rhsNull)
			{
				return false;
			}
			return ReferenceEquals(lhs, rhs);
		}

		public static bool operator ==(Object x, Object y)
		{
			return Object.CompareBaseObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !Object.CompareBaseObjects(x, y);
		}

		public static implicit operator bool(Object exists)
		{
			return Object.IsAlive(exists);
		}

		// ---- Instantiate ----

		public static Object Instantiate(Object original)
		{
			return ObjectCloner.Clone(original, null, false, null, null);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return ObjectCloner.Clone(original, parent, false, null, null);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return ObjectCloner.Clone(original, parent, instantiateInWorldSpace, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return ObjectCloner.Clone(original, null, true, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return ObjectCloner.Clone(original, parent, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)ObjectCloner.Clone(original, null, false, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)ObjectCloner.Clone(original, parent, false, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)ObjectCloner.Clone(original, parent, worldPositionStays, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)ObjectCloner.Clone(original, null, true, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)ObjectCloner.Clone(original, parent, true, position, rotation);
		}

		// ---- Destroy ----

		public static void Destroy(Object obj)
		{
			Object.Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!Object.IsAlive(obj))
			{
				return;
			}
			EngineLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!Object.IsAlive(obj))
			{
				return;
			}
			EngineLoop.DestroyNow(obj);
		}

		/// <summary>
		/// The allowDestroyingAssets flag is ignored here and every object is destroyed the same
		/// way, whereas in Unity the flag must be true before a persistent asset may be destroyed.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			Object.DestroyImmediate(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null)
			{
				Component component = target as Component;
				if (component != null)
				{
					go = component.gameObject;
				}
			}
			if (go == null)
			{
				return;
			}
			// A target inside a hierarchy moves its whole root hierarchy to the DontDestroyOnLoad
			// scene, whereas Unity only acts on root GameObjects (or components on them) and logs
			// a warning for any other object.
			SceneManagement.SceneManager.MoveToDontDestroyOnLoad(go.transform.root.gameObject);
		}

		// ---- Find ----

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)Object.FindObjectOfType(typeof(T), false);
		}

		public static T FindObjectOfType<T>(bool includeInactive) where T : Object
		{
			return (T)Object.FindObjectOfType(typeof(T), includeInactive);
		}

		public static Object FindObjectOfType(Type type)
		{
			return Object.FindObjectOfType(type, false);
		}

		public static Object FindObjectOfType(Type type, bool includeInactive)
		{
			foreach (Object found in EngineLoop.FindObjects(type, includeInactive))
			{
				return found;
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Object.FindObjectsOfType<T>(false);
		}

		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
		{
			List<T> result = new List<T>();
			foreach (Object found in EngineLoop.FindObjects(typeof(T), includeInactive))
			{
				result.Add((T)found);
			}
			return result.ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Object.FindObjectsOfType(type, false);
		}

		public static Object[] FindObjectsOfType(Type type, bool includeInactive)
		{
			List<Object> result = new List<Object>();
			foreach (Object found in EngineLoop.FindObjects(type, includeInactive))
			{
				result.Add(found);
			}
			return result.ToArray();
		}
	}
}
