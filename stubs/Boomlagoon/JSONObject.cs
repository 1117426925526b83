// Stand-in for Boomlagoon.JSON.JSONObject: a parsed JSON object, read by key.
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

namespace Boomlagoon.JSON
{
	public class JSONObject
	{
		private readonly Dictionary<string, JSONValue> _values = new Dictionary<string, JSONValue>();
		private readonly List<string> _order = new List<string>();

		/// <summary>Null when the text is not JSON or not an object.</summary>
		public static JSONObject Parse(string text)
		{
			JSONValue value = JSONValue.ParseText(text);
			return value != null && value.Type == JSONValueType.Object ? value.Obj : null;
		}

		public void Add(string key, JSONValue value)
		{
			if (!_values.ContainsKey(key))
				_order.Add(key);
			_values[key] = value;
		}

		/// <summary>Null when the key is missing or holds a JSON null.</summary>
		public JSONValue this[string key]
		{
			get { JSONValue value; return _values.TryGetValue(key, out value) ? value : null; }
		}

		/// <summary>The string under key; a missing key or a value of another kind throws.</summary>
		public string GetString(string key)
		{
			return Get(key, JSONValueType.String).Str;
		}

		public double GetNumber(string key)
		{
			return Get(key, JSONValueType.Number).Number;
		}

		public JSONArray GetArray(string key)
		{
			return Get(key, JSONValueType.Array).Array;
		}

		JSONValue Get(string key, JSONValueType type)
		{
			JSONValue value = this[key];
			if (value == null)
				throw new KeyNotFoundException("JSON object has no key \"" + key + "\"");
			if (value.Type != type)
				throw new System.InvalidCastException("JSON value \"" + key + "\" is " + value.Type + ", not " + type);
			return value;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("{");
			for (int i = 0; i < _order.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				sb.Append(JsonConvert.ToString(_order[i])).Append(':').Append(JSONValue.Text(_values[_order[i]]));
			}
			return sb.Append('}').ToString();
		}
	}
}
