// Stand-in for the engine's JsonUtility: the engine's serialization rules (public and [SerializeField] fields of [Serializable]
// types, arrays, List<T>, enums as ints, nested objects; no dictionaries, no properties) over System.Text.Json.
// Object references are written as {"instanceID":n} and left untouched when read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private const int MaxDepth = 10;

		public static string ToJson(object obj)
		{
			return JsonUtility.ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
			{
				return string.Empty;
			}
			// Unity throws an ArgumentException here for an engine object that is not a
			// MonoBehaviour or ScriptableObject. This stub has no such check and writes the fields
			// of any engine object.
			Type type = obj.GetType();
			if (type.IsPrimitive || type.IsEnum || obj is string || type.IsArray || obj is IList)
			{
				return "{}";
			}
			JsonWriterOptions options = new JsonWriterOptions();
			options.Indented = prettyPrint;
			options.IndentSize = 4;
			options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
				{
					JsonUtility.WriteObject(writer, obj, 0);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		public static T FromJson<T>(string json)
		{
			return (T)JsonUtility.FromJson(json, typeof(T));
		}

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			// Unity throws ArgumentNullException for a null type and ArgumentException for an
			// abstract type or an interface. This stub checks for neither: a null type fails with
			// a NullReferenceException inside NewInstance, and an abstract type fails when
			// NewInstance tries to create it.
			if (typeof(Object).IsAssignableFrom(type))
			{
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
			}
			object result = JsonUtility.NewInstance(type);
			using (JsonDocument document = JsonUtility.Parse(json))
			{
				result = JsonUtility.ReadObject(document.RootElement, result, 0);
			}
			return result;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (objectToOverwrite == null)
			{
				throw new ArgumentNullException("objectToOverwrite");
			}
			// Unity also throws ArgumentException when the target is an engine object that is not
			// a MonoBehaviour or ScriptableObject. This stub overwrites the fields of any engine
			// object.
			if (string.IsNullOrEmpty(json))
			{
				return;
			}
			using (JsonDocument document = JsonUtility.Parse(json))
			{
				JsonUtility.ReadObject(document.RootElement, objectToOverwrite, 0);
			}
		}

		private static JsonDocument Parse(string json)
		{
			JsonDocumentOptions options = new JsonDocumentOptions();
			options.AllowTrailingCommas = true;
			options.CommentHandling = JsonCommentHandling.Skip;
			try
			{
				return JsonDocument.Parse(json, options);
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
		}

		private static object NewInstance(Type type)
		{
			if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				return Activator.CreateInstance(type, true);
			}
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		private static IEnumerable<FieldInfo> FieldsOf(Type type)
		{
			if (type.Assembly == typeof(Object).Assembly && !typeof(Object).IsAssignableFrom(type))
			{
				return SerializedFields.AllStateFields(type);
			}
			return SerializedFields.Of(type);
		}

		// ---------------------------------------------------------------- writing

		private static void WriteObject(Utf8JsonWriter writer, object obj, int depth)
		{
			ISerializationCallbackReceiver receiver = obj as ISerializationCallbackReceiver;
			if (receiver != null)
			{
				receiver.OnBeforeSerialize();
			}
			writer.WriteStartObject();
			foreach (FieldInfo field in JsonUtility.FieldsOf(obj.GetType()))
			{
				if (depth >= JsonUtility.MaxDepth && JsonUtility.IsNested(field.FieldType))
				{
					continue;
				}
				writer.WritePropertyName(field.Name);
				JsonUtility.WriteValue(writer, field.FieldType, field.GetValue(obj), depth);
			}
			writer.WriteEndObject();
		}

		private static bool IsNested(Type type)
		{
			return !(type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type));
		}

		private static void WriteValue(Utf8JsonWriter writer, Type type, object value, int depth)
		{
			if (type.IsEnum)
			{
				writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			else if (type == typeof(bool))
			{
				writer.WriteBooleanValue((bool)value);
			}
			else if (type == typeof(float))
			{
				JsonUtility.WriteFloat(writer, (float)value);
			}
			else if (type == typeof(double))
			{
				double d = (double)value;
				if (double.IsFinite(d))
				{
					writer.WriteNumberValue(d);
				}
				else
				{
					writer.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
				}
			}
			else if (type == typeof(ulong))
			{
				writer.WriteNumberValue((ulong)value);
			}
			else if (type == typeof(char))
			{
				writer.WriteNumberValue((int)(char)value);
			}
			else if (type.IsPrimitive)
			{
				writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			else if (type == typeof(string))
			{
				writer.WriteStringValue((string)value ?? string.Empty);
			}
			else if (typeof(Object).IsAssignableFrom(type))
			{
				Object reference = value as Object;
				writer.WriteStartObject();
				writer.WriteNumber("instanceID", reference != null ? reference.GetInstanceID() : 0);
				writer.WriteEndObject();
			}
			else if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				writer.WriteStartArray();
				if (value != null)
				{
					foreach (object item in (IList)value)
					{
						JsonUtility.WriteValue(writer, elementType, item, depth + 1);
					}
				}
				writer.WriteEndArray();
			}
			else
			{
				JsonUtility.WriteObject(writer, value ?? JsonUtility.NewInstance(type), depth + 1);
			}
		}

		private static void WriteFloat(Utf8JsonWriter writer, float f)
		{
			if (float.IsFinite(f))
			{
				writer.WriteNumberValue(f);
			}
			else
			{
				writer.WriteStringValue(f.ToString(CultureInfo.InvariantCulture));
			}
		}

		// ---------------------------------------------------------------- reading

		private static object ReadObject(JsonElement element, object target, int depth)
		{
			if (element.ValueKind != JsonValueKind.Object)
			{
				return target;
			}
			foreach (FieldInfo field in JsonUtility.FieldsOf(target.GetType()))
			{
				JsonElement value;
				if (!JsonUtility.TryGetProperty(element, field, out value))
				{
					continue;
				}
				if (typeof(Object).IsAssignableFrom(field.FieldType))
				{
					continue;
				}
				object current = field.GetValue(target);
				object read;
				if (JsonUtility.TryReadValue(value, field.FieldType, current, depth, out read))
				{
					field.SetValue(target, read);
				}
			}
			ISerializationCallbackReceiver receiver = target as ISerializationCallbackReceiver;
			if (receiver != null)
			{
				receiver.OnAfterDeserialize();
			}
			return target;
		}

		private static bool TryGetProperty(JsonElement element, FieldInfo field, out JsonElement value)
		{
			if (element.TryGetProperty(field.Name, out value))
			{
				return true;
			}
			foreach (FormerlySerializedAsAttribute former in field.GetCustomAttributes<FormerlySerializedAsAttribute>(false))
			{
				if (element.TryGetProperty(former.oldName, out value))
				{
					return true;
				}
			}
			return false;
		}

		private static bool TryReadValue(JsonElement element, Type type, object current, int depth, out object result)
		{
			result = null;
			try
			{
				if (type.IsEnum)
				{
					long number;
					if (!JsonUtility.TryReadInteger(element, out number))
					{
						return false;
					}
					result = Enum.ToObject(type, number);
					return true;
				}
				if (type == typeof(bool))
				{
					if (element.ValueKind == JsonValueKind.True || element.ValueKind == JsonValueKind.False)
					{
						result = element.GetBoolean();
						return true;
					}
					long number;
					if (JsonUtility.TryReadInteger(element, out number))
					{
						result = number != 0;
						return true;
					}
					return false;
				}
				if (type == typeof(float) || type == typeof(double))
				{
					double number;
					if (element.ValueKind == JsonValueKind.Number)
					{
						number = element.GetDouble();
					}
					else if (element.ValueKind != JsonValueKind.String || !double.TryParse(element.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
					{
						return false;
					}
					result = type == typeof(float) ? (object)(float)number : number;
					return true;
				}
				if (type == typeof(ulong))
				{
					if (element.ValueKind != JsonValueKind.Number)
					{
						return false;
					}
					result = element.GetUInt64();
					return true;
				}
				if (type.IsPrimitive)
				{
					long number;
					if (!JsonUtility.TryReadInteger(element, out number))
					{
						return false;
					}
					result = type == typeof(char) ? (object)(char)number : Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
					return true;
				}
				if (type == typeof(string))
				{
					if (element.ValueKind != JsonValueKind.String)
					{
						return false;
					}
					result = element.GetString();
					return true;
				}
				if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
				{
					if (element.ValueKind != JsonValueKind.Array)
					{
						return false;
					}
					Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
					List<object> items = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
					{
						object read;
						if (typeof(Object).IsAssignableFrom(elementType) || !JsonUtility.TryReadValue(item, elementType, null, depth + 1, out read))
						{
							read = elementType.IsValueType ? Activator.CreateInstance(elementType) : null;
						}
						items.Add(read);
					}
					IList list;
					if (type.IsArray)
					{
						list = Array.CreateInstance(elementType, items.Count);
						for (int i = 0; i < items.Count; i++)
						{
							list[i] = items[i];
						}
					}
					else
					{
						list = (IList)Activator.CreateInstance(type);
						foreach (object item in items)
						{
							list.Add(item);
						}
					}
					result = list;
					return true;
				}
				if (element.ValueKind != JsonValueKind.Object || depth >= JsonUtility.MaxDepth)
				{
					return false;
				}
				object target = current ?? JsonUtility.NewInstance(type);
				result = JsonUtility.ReadObject(element, target, depth + 1);
				return true;
			}
			catch (FormatException)
			{
				return false;
			}
			catch (InvalidOperationException)
			{
				return false;
			}
			catch (OverflowException)
			{
				return false;
			}
		}

		private static bool TryReadInteger(JsonElement element, out long number)
		{
			number = 0;
			if (element.ValueKind != JsonValueKind.Number)
			{
				return false;
			}
			if (element.TryGetInt64(out number))
			{
				return true;
			}
			number = (long)element.GetDouble();
			return true;
		}
	}
}
