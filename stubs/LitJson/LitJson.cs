// Stand-in for LitJson (JsonMapper, JsonData) on System.Text.Json, as the scripts call it: objects are read
// and written through their public fields (numbers, strings, booleans, UnityScript Arrays, Hashtables).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace LitJson
{
	public class JsonException : Exception
	{
		public JsonException(string message) : base(message) { }
	}

	public class JsonData
	{
		readonly JsonElement element;

		internal JsonData(JsonElement element) { this.element = element; }

		public JsonData this[string key]
		{
			get
			{
				JsonElement value;
				if (element.ValueKind != JsonValueKind.Object || !element.TryGetProperty(key, out value))
					throw new KeyNotFoundException("The given key '" + key + "' was not present in the dictionary.");
				return new JsonData(value);
			}
		}

		public JsonData this[int index]
		{
			get
			{
				if (element.ValueKind != JsonValueKind.Array)
					throw new InvalidOperationException("Instance of JsonData is not a list");
				return new JsonData(element[index]);
			}
		}

		public int Count
		{
			get
			{
				if (element.ValueKind == JsonValueKind.Array)
					return element.GetArrayLength();
				// Scalars count as 0 here, where LitJson throws for Count on a JsonData that is
				// neither a list nor an object.
				int n = 0;
				if (element.ValueKind == JsonValueKind.Object)
					foreach (JsonProperty p in element.EnumerateObject())
						n++;
				return n;
			}
		}

		public override string ToString()
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.True:
					return "True";
				case JsonValueKind.False:
					return "False";
				case JsonValueKind.Null:
					return string.Empty;
				default:
					return element.GetRawText();
			}
		}
	}

	public static class JsonMapper
	{
		public static JsonData ToObject(string json)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return new JsonData(doc.RootElement.Clone());
			}
			catch (System.Text.Json.JsonException e)
			{
				throw new JsonException("Invalid JSON: " + e.Message);
			}
		}

		public static T ToObject<T>(string json)
		{
			// Malformed text here throws System.Text.Json's own exception, not the
			// LitJson.JsonException that LitJson and ToObject(string) above throw.
			using (JsonDocument doc = JsonDocument.Parse(json))
				return (T)Read(doc.RootElement, typeof(T));
		}

		static object Read(JsonElement e, Type type)
		{
			if (e.ValueKind == JsonValueKind.Null)
				return null;
			if (type == typeof(string))
				return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (type == typeof(int))
				return e.GetInt32();
			if (type == typeof(long))
				return e.GetInt64();
			if (type == typeof(float))
				return (float)e.GetDouble();
			if (type == typeof(double))
				return e.GetDouble();
			if (type == typeof(bool))
				return e.GetBoolean();
			if (type == typeof(object))
				return ReadAny(e);
			if (typeof(UnityScript.Lang.Array).IsAssignableFrom(type))
			{
				UnityScript.Lang.Array list = new UnityScript.Lang.Array();
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(ReadAny(item));
				return list;
			}
			if (typeof(Hashtable).IsAssignableFrom(type))
			{
				Hashtable map = (Hashtable)Activator.CreateInstance(type);
				foreach (JsonProperty p in e.EnumerateObject())
					map[p.Name] = ReadAny(p.Value);
				return map;
			}
			object obj = Activator.CreateInstance(type);
			foreach (JsonProperty p in e.EnumerateObject())
			{
				// Only public fields are matched here, while LitJson also maps public properties.
				FieldInfo f = type.GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
				if (f != null)
					f.SetValue(obj, Read(p.Value, f.FieldType));
			}
			return obj;
		}

		static object ReadAny(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					int i;
					if (e.TryGetInt32(out i))
						return i;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				case JsonValueKind.Array:
					return Read(e, typeof(UnityScript.Lang.Array));
				case JsonValueKind.Object:
					return Read(e, typeof(Hashtable));
				default:
					return null;
			}
		}

		public static string ToJson(object obj)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object obj)
		{
			if (obj == null)
				sb.Append("null");
			else if (obj is string)
				sb.Append(JsonSerializer.Serialize((string)obj));
			else if (obj is bool)
				sb.Append((bool)obj ? "true" : "false");
			else if (obj is int || obj is long || obj is short || obj is byte)
				sb.Append(Convert.ToString(obj, CultureInfo.InvariantCulture));
			else if (obj is float || obj is double)
				sb.Append(Convert.ToDouble(obj).ToString("R", CultureInfo.InvariantCulture));
			else if (obj is IDictionary)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in (IDictionary)obj)
				{
					if (!first)
						sb.Append(',');
					first = false;
					sb.Append(JsonSerializer.Serialize(entry.Key.ToString())).Append(':');
					Write(sb, entry.Value);
				}
				sb.Append('}');
			}
			else if (obj is IEnumerable)
			{
				sb.Append('[');
				bool first = true;
				foreach (object item in (IEnumerable)obj)
				{
					if (!first)
						sb.Append(',');
					first = false;
					Write(sb, item);
				}
				sb.Append(']');
			}
			else
			{
				sb.Append('{');
				bool first = true;
				// Public properties are not written here, unlike LitJson.
				foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					if (!first)
						sb.Append(',');
					first = false;
					sb.Append(JsonSerializer.Serialize(f.Name)).Append(':');
					Write(sb, f.GetValue(obj));
				}
				sb.Append('}');
			}
		}
	}
}
