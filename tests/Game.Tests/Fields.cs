using System;
using System.Reflection;

namespace Game.Tests
{
	/// <summary>Serialized fields as a scene file or the Resources folder sets them: found on the type or a base type.</summary>
	public static class Fields
	{
		public static FieldInfo Field(Type type, string name)
		{
			for (; type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					return field;
				}
			}
			throw new MissingFieldException(name);
		}

		public static object Get(object owner, string name) => Fields.Field(owner.GetType(), name).GetValue(owner);

		public static void Set(object owner, string name, object value) => Fields.Field(owner.GetType(), name).SetValue(owner, value);
	}
}
