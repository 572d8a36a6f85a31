using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Common.MiniJSON
{
	/// <summary>
	/// JSON over plain objects: an object is a Dictionary&lt;string, object&gt;, an array a
	/// List&lt;object&gt;, a whole number a long, any other number a double, then string, bool and
	/// null.
	/// </summary>
	public static class Json
	{
		/// <summary>
		/// Null when the text is not JSON.
		/// </summary>
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
					return ToObject(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					var dictionary = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
						dictionary[property.Name] = ToObject(property.Value);
					return dictionary;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
						list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long whole;
					if (element.TryGetInt64(out whole))
						return whole;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		/// <summary>
		/// Dictionaries, lists, strings, numbers, booleans and null; anything else (an enum, a
		/// char) is written as its ToString().
		/// </summary>
		public static string Serialize(object obj)
		{
			var stream = new MemoryStream();
			var options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			using (var writer = new Utf8JsonWriter(stream, options))
				Write(writer, obj);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		private static void Write(Utf8JsonWriter writer, object value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
			}
			else if (value is bool)
			{
				writer.WriteBooleanValue((bool)value);
			}
			else if (value is IDictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					writer.WritePropertyName(entry.Key.ToString());
					Write(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if (value is IList)
			{
				writer.WriteStartArray();
				foreach (object item in (IList)value)
					Write(writer, item);
				writer.WriteEndArray();
			}
			else if (value is float)
			{
				writer.WriteNumberValue((float)value);
			}
			else if (value is double || value is decimal)
			{
				writer.WriteNumberValue(Convert.ToDouble(value));
			}
			else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
			{
				writer.WriteNumberValue(Convert.ToInt64(value));
			}
			else if (value is ulong)
			{
				writer.WriteNumberValue((ulong)value);
			}
			else
			{
				writer.WriteStringValue(value.ToString());
			}
		}
	}
}
