// Stand-in for the engine's Instantiate machinery: copies a GameObject hierarchy (or another Object) field by field,
// remapping references that point inside the copied hierarchy, as the engine's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class SerializedFields
	{
		private static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>The fields the engine serializes: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type; base class fields first.</summary>
		public static FieldInfo[] Of(Type type)
		{
			FieldInfo[] fields;
			lock (SerializedFields.cache)
			{
				if (SerializedFields.cache.TryGetValue(type, out fields))
				{
					return fields;
				}
			}
			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				chain.Insert(0, t);
			}
			List<FieldInfo> result = new List<FieldInfo>();
			foreach (Type t in chain)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsInitOnly || field.IsNotSerialized)
					{
						continue;
					}
					if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true))
					{
						continue;
					}
					if (!SerializedFields.IsSerializableType(field.FieldType))
					{
						continue;
					}
					result.Add(field);
				}
			}
			fields = result.ToArray();
			lock (SerializedFields.cache)
			{
				SerializedFields.cache[type] = fields;
			}
			return fields;
		}

		public static bool IsSerializableType(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && SerializedFields.IsSerializableElement(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return SerializedFields.IsSerializableElement(type.GetGenericArguments()[0]);
			}
			if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract || type.IsPointer)
			{
				return false;
			}
			if (type.Assembly == typeof(object).Assembly)
			{
				return false;
			}
			if (type.Assembly == typeof(Object).Assembly)
			{
				return true;
			}
			return type.IsDefined(typeof(SerializableAttribute), false);
		}

		private static bool IsSerializableElement(Type type)
		{
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				return false;
			}
			return SerializedFields.IsSerializableType(type);
		}

		/// <summary>Fields copied for types of this stand-in assembly (engine-side state): all instance fields below the bookkeeping bases.</summary>
		public static List<FieldInfo> AllStateFields(Type type)
		{
			List<FieldInfo> result = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Transform); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(field.FieldType))
					{
						result.Add(field);
					}
				}
			}
			return result;
		}
	}

	internal static class ObjectCloner
	{
		private const int MaxDepth = 10;

		public static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null) || original.isDestroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceRoot = original as GameObject;
			Component sourceComponent = original as Component;
			if (sourceRoot == null && sourceComponent != null)
			{
				sourceRoot = sourceComponent.gameObject;
			}
			if (sourceRoot == null)
			{
				return ObjectCloner.CloneAsset(original);
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject cloneRoot = ObjectCloner.CloneTree(sourceRoot, null, map, pairs);
			cloneRoot.name = sourceRoot.name + "(Clone)";

			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				ISerializationCallbackReceiver receiver = pair.Key as ISerializationCallbackReceiver;
				if (receiver != null)
				{
					receiver.OnBeforeSerialize();
				}
				ObjectCloner.CopyFields(pair.Key, pair.Value, map);
				receiver = pair.Value as ISerializationCallbackReceiver;
				if (receiver != null)
				{
					receiver.OnAfterDeserialize();
				}
			}

			Transform cloneTransform = cloneRoot.transform;
			if (position.HasValue)
			{
				if (parent != null)
				{
					cloneTransform.SetParent(parent, false);
				}
				cloneTransform.SetPositionAndRotation(position.Value, rotation.Value);
			}
			else
			{
				cloneTransform.localPosition = sourceRoot.transform.localPosition;
				cloneTransform.localRotation = sourceRoot.transform.localRotation;
				if (sourceRoot.transform.parentTransform != null && parent == null)
				{
					cloneTransform.SetPositionAndRotation(sourceRoot.transform.position, sourceRoot.transform.rotation);
				}
				if (parent != null)
				{
					if (worldPositionStays)
					{
						cloneTransform.SetPositionAndRotation(sourceRoot.transform.position, sourceRoot.transform.rotation);
						Vector3 worldScale = sourceRoot.transform.lossyScale;
						cloneTransform.SetParent(parent, true);
						Vector3 parentScale = parent.lossyScale;
						cloneTransform.localScale = new Vector3(
							parentScale.x == 0f ? 0f : worldScale.x / parentScale.x,
							parentScale.y == 0f ? 0f : worldScale.y / parentScale.y,
							parentScale.z == 0f ? 0f : worldScale.z / parentScale.z);
					}
					else
					{
						cloneTransform.SetParent(parent, false);
					}
				}
			}

			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				EngineLoop.RegisterComponent(pair.Value);
			}
			if (cloneRoot.activeInHierarchy)
			{
				EngineLoop.HierarchyActiveChanged(cloneRoot, true);
			}
			return sourceComponent != null ? map[sourceComponent] : cloneRoot;
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject clone = new GameObject(source.name);
			map[source] = clone;
			if (!source.activeSelf)
			{
				clone.SetActive(false);
			}
			clone.layer = source.layer;
			clone.tag = source.tag;
			clone.hideFlags = source.hideFlags;
			Transform sourceTransform = source.transform;
			if (sourceTransform is RectTransform)
			{
				clone.AddComponent<RectTransform>();
				((RectTransform)clone.transform).CopyRectValues((RectTransform)sourceTransform);
			}
			Transform cloneTransform = clone.transform;
			map[sourceTransform] = cloneTransform;
			if (parent != null)
			{
				cloneTransform.SetParent(parent, false);
			}
			cloneTransform.localPosition = sourceTransform.localPosition;
			cloneTransform.localRotation = sourceTransform.localRotation;
			cloneTransform.localScale = sourceTransform.localScale;

			foreach (Component component in source.components)
			{
				if (component is Transform || component.isDestroyed)
				{
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
				Behaviour behaviour = component as Behaviour;
				if (behaviour != null && !behaviour.enabled)
				{
					((Behaviour)copy).enabled = false;
				}
				clone.AttachComponent(copy);
				map[component] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(component, copy));
			}
			foreach (Transform child in sourceTransform.children)
			{
				ObjectCloner.CloneTree(child.gameObject, cloneTransform, map, pairs);
			}
			return clone;
		}

		private static Object CloneAsset(Object original)
		{
			Type type = original.GetType();
			Object copy;
			if (original is ScriptableObject)
			{
				copy = (Object)Activator.CreateInstance(type, true);
			}
			else
			{
				copy = (Object)RuntimeHelpers.GetUninitializedObject(type);
				ObjectCloner.InitializeObjectBase(copy);
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			map[original] = copy;
			ISerializationCallbackReceiver receiver = original as ISerializationCallbackReceiver;
			if (receiver != null)
			{
				receiver.OnBeforeSerialize();
			}
			ObjectCloner.CopyFields(original, copy, map);
			receiver = copy as ISerializationCallbackReceiver;
			if (receiver != null)
			{
				receiver.OnAfterDeserialize();
			}
			copy.name = original.name + "(Clone)";
			ScriptableObject scriptable = copy as ScriptableObject;
			if (scriptable != null)
			{
				EngineLoop.ScriptableObjectCreated(scriptable);
			}
			return copy;
		}

		private static void InitializeObjectBase(Object copy)
		{
			// An object made without its constructor still needs an instance id and a name.
			typeof(Object).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(copy, null);
		}

		private static bool IsEngineType(Type type)
		{
			return type.Assembly == typeof(Object).Assembly;
		}

		private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			Type type = source.GetType();
			IEnumerable<FieldInfo> fields = ObjectCloner.IsEngineType(type) ? (IEnumerable<FieldInfo>)SerializedFields.AllStateFields(type) : SerializedFields.Of(type);
			foreach (FieldInfo field in fields)
			{
				field.SetValue(target, ObjectCloner.CloneValue(field.GetValue(source), map, 0));
			}
		}

		private static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
			{
				return null;
			}
			Object engineObject = value as Object;
			if (!ReferenceEquals(engineObject, null))
			{
				Object mapped;
				return map.TryGetValue(engineObject, out mapped) ? mapped : engineObject;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || typeof(Delegate).IsAssignableFrom(type))
			{
				return value;
			}
			if (depth >= ObjectCloner.MaxDepth)
			{
				return value;
			}
			Array array = value as Array;
			if (array != null)
			{
				if (array.Rank != 1)
				{
					return array.Clone();
				}
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(ObjectCloner.CloneValue(array.GetValue(i), map, depth + 1), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type, list.Count);
				foreach (object item in list)
				{
					copy.Add(ObjectCloner.CloneValue(item, map, depth + 1));
				}
				return copy;
			}
			if (type.Assembly == typeof(object).Assembly)
			{
				return value;
			}
			if (type.IsValueType && ObjectCloner.IsEngineType(type))
			{
				return value;
			}
			if (!ObjectCloner.IsEngineType(type) && !type.IsDefined(typeof(SerializableAttribute), false))
			{
				return value;
			}
			object clone;
			if (type.IsValueType)
			{
				clone = value;
			}
			else if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				clone = Activator.CreateInstance(type, true);
			}
			else
			{
				clone = RuntimeHelpers.GetUninitializedObject(type);
			}
			// A serializable class with serialization callbacks goes through them, as the engine's copy by serialization does.
			(value as ISerializationCallbackReceiver)?.OnBeforeSerialize();
			IEnumerable<FieldInfo> fields = ObjectCloner.IsEngineType(type) ? (IEnumerable<FieldInfo>)SerializedFields.AllStateFields(type) : SerializedFields.Of(type);
			foreach (FieldInfo field in fields)
			{
				field.SetValue(clone, ObjectCloner.CloneValue(field.GetValue(value), map, depth + 1));
			}
			(clone as ISerializationCallbackReceiver)?.OnAfterDeserialize();
			return clone;
		}
	}
}
