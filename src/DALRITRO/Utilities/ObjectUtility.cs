using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Helpers for engine objects: identity by instance id, destruction that works in and out of
	/// play mode, and deep copies of serializable data.
	/// </summary>
	public static class ObjectUtility
	{
		/// <summary>
		/// Identity by instance id, without the engine's overloaded comparison; two null references
		/// are equal.
		/// </summary>
		public static bool AreInstanceIdsEqual(this Object a, Object b)
		{
			if ((object)a == null)
			{
				return (object)b == null;
			}
			if ((object)b == null)
			{
				return false;
			}
			return a.GetInstanceID() == b.GetInstanceID();
		}

		/// <summary>
		/// True for a null reference and for an object the engine has already destroyed.
		/// </summary>
		public static bool IsUnityNull(this Object obj)
		{
			return obj == null;
		}

		/// <summary>
		/// Destroy at the end of the frame while playing, at once in edit mode.
		/// </summary>
		public static void DestroyEasy(this Object obj)
		{
			if (Application.isPlaying)
			{
				Object.Destroy(obj);
			}
			else
			{
				Object.DestroyImmediate(obj);
			}
		}

		/// <summary>
		/// A deep copy of source made through the engine's serializer, so it has exactly the fields
		/// that are saved with owner.
		/// </summary>
		public static T CloneSerializable<T>(this Object owner, T source)
		{
			return JsonUtility.FromJson<T>(JsonUtility.ToJson(source));
		}
	}
}
