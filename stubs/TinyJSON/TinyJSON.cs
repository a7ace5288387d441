// Stand-in for TinyJSON (namespace TinyJSON): JSON.Load to a Variant tree and JSON.Dump, handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace TinyJSON
{
	public static class JSON
	{
		/// <summary>Parses JSON text to a Variant tree (a JSON null gives null).</summary>
		public static Variant Load(string json)
		{
			using (var doc = JsonDocument.Parse(json))
				return Convert(doc.RootElement);
		}

		/// <summary>Writes objects, dictionaries (keys as strings), lists and values as JSON text.</summary>
		public static string Dump(object data, bool prettyPrint = false)
		{
			return JsonSerializer.Serialize<object>(data, new JsonSerializerOptions { IncludeFields = true, WriteIndented = prettyPrint });
		}

		static Variant Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var obj = new ProxyObject();
					foreach (var p in e.EnumerateObject()) obj[p.Name] = Convert(p.Value);
					return obj;
				case JsonValueKind.Array:
					var arr = new ProxyArray();
					foreach (var item in e.EnumerateArray()) arr.Add(Convert(item));
					return arr;
				case JsonValueKind.String: return new ProxyString(e.GetString());
				case JsonValueKind.Number: return new ProxyNumber(e.GetDouble());
				case JsonValueKind.True: return new ProxyBoolean(true);
				case JsonValueKind.False: return new ProxyBoolean(false);
				default: return null;
			}
		}
	}

	public abstract class Variant
	{
		public virtual Variant this[string key]
		{
			get { throw new InvalidCastException("Cannot index " + GetType().Name + " with a string."); }
			set { throw new InvalidCastException("Cannot index " + GetType().Name + " with a string."); }
		}

		public virtual bool ContainsKey(string key) { return false; }

		public virtual int ToInt32(IFormatProvider provider) { throw new InvalidCastException("Cannot convert " + GetType().Name + " to int."); }

		/// <summary>
		/// This stub offers only the int conversion, while TinyJSON's Variant also converts
		/// implicitly to other types such as bool, float, double and string.
		/// </summary>
		public static implicit operator int(Variant variant) { return variant.ToInt32(CultureInfo.InvariantCulture); }
	}

	public sealed class ProxyObject : Variant, IEnumerable<KeyValuePair<string, Variant>>
	{
		readonly Dictionary<string, Variant> _dict = new Dictionary<string, Variant>();
		public override Variant this[string key] { get { return _dict[key]; } set { _dict[key] = value; } }
		public override bool ContainsKey(string key) { return _dict.ContainsKey(key); }
		public IEnumerator<KeyValuePair<string, Variant>> GetEnumerator() { return _dict.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>
	/// This ProxyArray has no int indexer and no Count, both of which TinyJSON's ProxyArray offers,
	/// so it can only be enumerated.
	/// </summary>
	public sealed class ProxyArray : Variant, IEnumerable<Variant>
	{
		readonly List<Variant> _list = new List<Variant>();
		internal void Add(Variant item) { _list.Add(item); }
		public IEnumerator<Variant> GetEnumerator() { return _list.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public sealed class ProxyNumber : Variant
	{
		readonly double _value;
		public ProxyNumber(double value) { _value = value; }
		public override int ToInt32(IFormatProvider provider) { return System.Convert.ToInt32(_value); }
	}

	public sealed class ProxyString : Variant
	{
		readonly string _value;
		public ProxyString(string value) { _value = value; }
		public override int ToInt32(IFormatProvider provider) { return int.Parse(_value, provider); }
	}

	public sealed class ProxyBoolean : Variant
	{
		readonly bool _value;
		public ProxyBoolean(bool value) { _value = value; }
		public override int ToInt32(IFormatProvider provider) { return _value ? 1 : 0; }
	}
}
