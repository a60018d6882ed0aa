// Stand-in for LitJson's JsonMapper (ToJson / ToObject<T>), the JSON work handed on to
// System.Text.Json. Mapping follows LitJson: public fields and public properties of objects,
// lists and arrays, dictionaries with string keys, enums as numbers; JsonAlias renames a member.
// Reading fills a new instance of each class; members the text leaves out keep the values the
// constructor gave them, names the class lacks are skipped, and a value that does not fit its
// member throws LitJson.JsonException.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using LitJsonException = LitJson.JsonException;

namespace LitJson
{
	public static class JsonMapper
	{
		private const int MaxDepth = 100;

		private sealed class Member
		{
			public string Name;
			public Type Type;
			public FieldInfo Field;
			public PropertyInfo Property;
			public bool CanRead;
			public bool CanWrite;
			public string JsonName;
			public bool AcceptOriginal;

			public object Get(object obj)
			{
				return Field != null ? Field.GetValue(obj) : Property.GetValue(obj, null);
			}

			public void Set(object obj, object value)
			{
				if (Field != null)
				{
					Field.SetValue(obj, value);
				}
				else
				{
					Property.SetValue(obj, value, null);
				}
			}
		}

		private sealed class TypeMap
		{
			public List<Member> Export = new List<Member>();
			public Dictionary<string, Member> Import = new Dictionary<string, Member>(StringComparer.Ordinal);
		}

		private static readonly ConcurrentDictionary<Type, TypeMap> maps = new ConcurrentDictionary<Type, TypeMap>();

		// ---------------------------------------------------------------- writing

		public static string ToJson(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
				{
					WriteValue(writer, obj, 0);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		private static void WriteValue(Utf8JsonWriter writer, object obj, int depth)
		{
			if (obj == null)
			{
				writer.WriteNullValue();
				return;
			}
			if (depth > MaxDepth)
			{
				throw new LitJsonException("Max allowed object depth reached while trying to export from type " + obj.GetType());
			}

			Type type = obj.GetType();
			if (obj is string)
			{
				writer.WriteStringValue((string)obj);
			}
			else if (obj is char)
			{
				writer.WriteStringValue(obj.ToString());
			}
			else if (obj is bool)
			{
				writer.WriteBooleanValue((bool)obj);
			}
			else if (type.IsEnum)
			{
				WriteNumber(writer, Convert.ChangeType(obj, Enum.GetUnderlyingType(type), CultureInfo.InvariantCulture));
			}
			else if (type.IsPrimitive || obj is decimal)
			{
				WriteNumber(writer, obj);
			}
			else if (obj is DateTime)
			{
				writer.WriteStringValue(((DateTime)obj).ToString("o", CultureInfo.InvariantCulture));
			}
			else if (obj is IDictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)obj)
				{
					writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
					WriteValue(writer, entry.Value, depth + 1);
				}
				writer.WriteEndObject();
			}
			else if (obj is IEnumerable)
			{
				writer.WriteStartArray();
				foreach (object item in (IEnumerable)obj)
				{
					WriteValue(writer, item, depth + 1);
				}
				writer.WriteEndArray();
			}
			else
			{
				writer.WriteStartObject();
				foreach (Member member in GetMap(type).Export)
				{
					writer.WritePropertyName(member.JsonName);
					WriteValue(writer, member.Get(obj), depth + 1);
				}
				writer.WriteEndObject();
			}
		}

		private static void WriteNumber(Utf8JsonWriter writer, object value)
		{
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.SByte:
				case TypeCode.Int16:
				case TypeCode.Int32:
				case TypeCode.Int64:
					writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
					return;
				case TypeCode.Byte:
				case TypeCode.UInt16:
				case TypeCode.UInt32:
				case TypeCode.UInt64:
					writer.WriteNumberValue(Convert.ToUInt64(value, CultureInfo.InvariantCulture));
					return;
				case TypeCode.Single:
					float f = (float)value;
					if (float.IsNaN(f) || float.IsInfinity(f))
					{
						throw new LitJsonException("Can't write the number " + f + " as JSON");
					}
					writer.WriteNumberValue(f);
					return;
				case TypeCode.Double:
					double d = (double)value;
					if (double.IsNaN(d) || double.IsInfinity(d))
					{
						throw new LitJsonException("Can't write the number " + d + " as JSON");
					}
					writer.WriteNumberValue(d);
					return;
				case TypeCode.Decimal:
					writer.WriteNumberValue((decimal)value);
					return;
				default:
					// IntPtr and the like: LitJson has no exporter for them either.
					throw new LitJsonException("Can't export a value of type " + value.GetType());
			}
		}

		// ---------------------------------------------------------------- reading

		public static T ToObject<T>(string json)
		{
			if (json == null)
			{
				throw new ArgumentNullException("json");
			}
			if (json.Trim().Length == 0)
			{
				return default(T);
			}

			JsonDocument document;
			try
			{
				document = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
			}
			catch (System.Text.Json.JsonException e)
			{
				throw new LitJsonException("Invalid JSON text: " + e.Message, e);
			}

			using (document)
			{
				return (T)ReadValue(typeof(T), document.RootElement, 0);
			}
		}

		private static object ReadValue(Type type, JsonElement element, int depth)
		{
			if (depth > MaxDepth)
			{
				throw new LitJsonException("Max allowed object depth reached while trying to import into type " + type);
			}

			Type nullable = Nullable.GetUnderlyingType(type);
			if (element.ValueKind == JsonValueKind.Null || element.ValueKind == JsonValueKind.Undefined)
			{
				return (type.IsValueType && nullable == null) ? Activator.CreateInstance(type) : null;
			}
			if (nullable != null)
			{
				type = nullable;
			}

			try
			{
				if (type == typeof(object))
				{
					return ReadPlain(element, depth);
				}
				if (type == typeof(string))
				{
					return ReadString(element);
				}
				if (type == typeof(bool))
				{
					return ReadBool(element);
				}
				if (type.IsEnum)
				{
					return ReadEnum(type, element);
				}
				if (type.IsPrimitive || type == typeof(decimal))
				{
					return ReadNumber(type, element);
				}
				if (type == typeof(DateTime))
				{
					return DateTime.Parse(ReadString(element), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
				}
				if (type.IsArray)
				{
					return ReadArray(type, element, depth);
				}
				if (typeof(IDictionary).IsAssignableFrom(type))
				{
					return ReadDictionary(type, element, depth);
				}
				if (typeof(IList).IsAssignableFrom(type))
				{
					return ReadList(type, element, depth);
				}
				return ReadObject(type, element, depth);
			}
			catch (LitJsonException)
			{
				throw;
			}
			catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException || e is ArgumentException
				|| e is InvalidOperationException || e is MissingMethodException || e is MemberAccessException || e is TargetInvocationException)
			{
				throw new LitJsonException("Can't assign the JSON value " + Describe(element) + " to type " + type + ": " + e.Message, e);
			}
		}

		private static string Describe(JsonElement element)
		{
			string raw = element.GetRawText();
			return raw.Length > 40 ? raw.Substring(0, 40) + "..." : raw;
		}

		private static LitJsonException Mismatch(Type type, JsonElement element)
		{
			return new LitJsonException("Can't assign the JSON " + element.ValueKind + " " + Describe(element) + " to type " + type);
		}

		private static object ReadPlain(JsonElement element, int depth)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				case JsonValueKind.Number:
					int i;
					long l;
					if (element.TryGetInt32(out i))
					{
						return i;
					}
					if (element.TryGetInt64(out l))
					{
						return l;
					}
					return element.GetDouble();
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
					{
						list.Add(ReadValue(typeof(object), item, depth + 1));
					}
					return list;
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						dict[property.Name] = ReadValue(typeof(object), property.Value, depth + 1);
					}
					return dict;
				default:
					return null;
			}
		}

		private static string ReadString(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					// Unlike LitJson, which throws when a number or boolean meets a string member,
					// this stub converts the value to its text, so 12 becomes "12".
					return element.GetRawText();
				case JsonValueKind.True:
					return "true";
				case JsonValueKind.False:
					return "false";
				default:
					throw Mismatch(typeof(string), element);
			}
		}

		private static bool ReadBool(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				case JsonValueKind.String:
					return bool.Parse(element.GetString());
				default:
					throw Mismatch(typeof(bool), element);
			}
		}

		private static object ReadEnum(Type type, JsonElement element)
		{
			if (element.ValueKind == JsonValueKind.Number)
			{
				return Enum.ToObject(type, ReadNumber(Enum.GetUnderlyingType(type), element));
			}
			if (element.ValueKind == JsonValueKind.String)
			{
				string text = element.GetString().Trim();
				long number;
				if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
				{
					return Enum.ToObject(type, number);
				}
				return Enum.Parse(type, text, true);
			}
			throw Mismatch(type, element);
		}

		private static object ReadNumber(Type type, JsonElement element)
		{
			string text;
			if (element.ValueKind == JsonValueKind.Number)
			{
				text = element.GetRawText();
			}
			else if (element.ValueKind == JsonValueKind.String)
			{
				// Unlike LitJson, which does not turn strings into numbers, this stub also parses
				// a quoted number, so "12" fills an int member.
				text = element.GetString().Trim();
			}
			else
			{
				throw Mismatch(type, element);
			}

			NumberStyles integer = NumberStyles.Integer | NumberStyles.AllowExponent | NumberStyles.AllowDecimalPoint;
			NumberStyles real = NumberStyles.Float;
			CultureInfo inv = CultureInfo.InvariantCulture;
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Int32: return int.Parse(text, integer, inv);
				case TypeCode.Int64: return long.Parse(text, integer, inv);
				case TypeCode.UInt32: return uint.Parse(text, integer, inv);
				case TypeCode.UInt64: return ulong.Parse(text, integer, inv);
				case TypeCode.Int16: return short.Parse(text, integer, inv);
				case TypeCode.UInt16: return ushort.Parse(text, integer, inv);
				case TypeCode.Byte: return byte.Parse(text, integer, inv);
				case TypeCode.SByte: return sbyte.Parse(text, integer, inv);
				case TypeCode.Single: return float.Parse(text, real, inv);
				case TypeCode.Double: return double.Parse(text, real, inv);
				case TypeCode.Decimal: return decimal.Parse(text, real, inv);
				case TypeCode.Char:
					if (text.Length == 1)
					{
						return text[0];
					}
					throw Mismatch(type, element);
				default:
					throw Mismatch(type, element);
			}
		}

		private static object ReadArray(Type type, JsonElement element, int depth)
		{
			if (element.ValueKind != JsonValueKind.Array)
			{
				throw Mismatch(type, element);
			}
			Type itemType = type.GetElementType();
			Array array = Array.CreateInstance(itemType, element.GetArrayLength());
			int index = 0;
			foreach (JsonElement item in element.EnumerateArray())
			{
				array.SetValue(ReadValue(itemType, item, depth + 1), index++);
			}
			return array;
		}

		private static object ReadList(Type type, JsonElement element, int depth)
		{
			if (element.ValueKind != JsonValueKind.Array)
			{
				throw Mismatch(type, element);
			}
			Type itemType = typeof(object);
			Type listInterface = FindGeneric(type, typeof(IList<>));
			if (listInterface != null)
			{
				itemType = listInterface.GetGenericArguments()[0];
			}
			IList list = (IList)Activator.CreateInstance(type, true);
			foreach (JsonElement item in element.EnumerateArray())
			{
				list.Add(ReadValue(itemType, item, depth + 1));
			}
			return list;
		}

		private static object ReadDictionary(Type type, JsonElement element, int depth)
		{
			if (element.ValueKind != JsonValueKind.Object)
			{
				throw Mismatch(type, element);
			}
			Type keyType = typeof(string);
			Type valueType = typeof(object);
			Type dictInterface = FindGeneric(type, typeof(IDictionary<,>));
			if (dictInterface != null)
			{
				keyType = dictInterface.GetGenericArguments()[0];
				valueType = dictInterface.GetGenericArguments()[1];
			}
			IDictionary dict = (IDictionary)Activator.CreateInstance(type, true);
			foreach (JsonProperty property in element.EnumerateObject())
			{
				object key = property.Name;
				if (keyType.IsEnum)
				{
					key = Enum.Parse(keyType, property.Name, true);
				}
				else if (keyType != typeof(string) && keyType != typeof(object))
				{
					key = Convert.ChangeType(property.Name, keyType, CultureInfo.InvariantCulture);
				}
				dict[key] = ReadValue(valueType, property.Value, depth + 1);
			}
			return dict;
		}

		private static object ReadObject(Type type, JsonElement element, int depth)
		{
			if (element.ValueKind != JsonValueKind.Object)
			{
				throw Mismatch(type, element);
			}
			if (type.IsAbstract || type.IsInterface)
			{
				throw new LitJsonException("Can't create an instance of " + type);
			}
			object instance = Activator.CreateInstance(type, true);
			TypeMap map = GetMap(type);
			foreach (JsonProperty property in element.EnumerateObject())
			{
				Member member;
				if (!map.Import.TryGetValue(property.Name, out member))
				{
					// Names the class does not have are skipped, as LitJson does by default.
					continue;
				}
				object value = ReadValue(member.Type, property.Value, depth + 1);
				if (member.CanWrite)
				{
					member.Set(instance, value);
				}
			}
			return instance;
		}

		private static Type FindGeneric(Type type, Type definition)
		{
			if (type.IsGenericType && type.GetGenericTypeDefinition() == definition)
			{
				return type;
			}
			foreach (Type candidate in type.GetInterfaces())
			{
				if (candidate.IsGenericType && candidate.GetGenericTypeDefinition() == definition)
				{
					return candidate;
				}
			}
			return null;
		}

		// ---------------------------------------------------------------- members

		private static TypeMap GetMap(Type type)
		{
			return maps.GetOrAdd(type, BuildMap);
		}

		private static TypeMap BuildMap(Type type)
		{
			TypeMap map = new TypeMap();
			HashSet<string> seen = new HashSet<string>(StringComparer.Ordinal);

			// Properties first, then fields, as LitJson lists them; a member hidden by a derived
			// class's member of the same name is left out.
			foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (property.GetIndexParameters().Length > 0 || !seen.Add(property.Name))
				{
					continue;
				}
				Add(map, new Member
				{
					Name = property.Name,
					Type = property.PropertyType,
					Property = property,
					CanRead = property.CanRead && property.GetGetMethod(false) != null,
					CanWrite = property.CanWrite,
				}, property);
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!seen.Add(field.Name))
				{
					continue;
				}
				Add(map, new Member
				{
					Name = field.Name,
					Type = field.FieldType,
					Field = field,
					CanRead = true,
					CanWrite = !field.IsLiteral,
				}, field);
			}
			return map;
		}

		private static void Add(TypeMap map, Member member, MemberInfo info)
		{
			JsonAliasAttribute alias = (JsonAliasAttribute)Attribute.GetCustomAttribute(info, typeof(JsonAliasAttribute), true);
			member.JsonName = alias != null ? alias.Alias : member.Name;
			member.AcceptOriginal = alias == null || alias.AcceptOriginal;

			if (member.CanRead)
			{
				map.Export.Add(member);
			}
			map.Import[member.JsonName] = member;
			if (member.AcceptOriginal && !map.Import.ContainsKey(member.Name))
			{
				map.Import[member.Name] = member;
			}
		}
	}
}
