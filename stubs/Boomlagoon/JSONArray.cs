// Stand-in for Boomlagoon.JSON.JSONArray: a parsed JSON array, read by index.
using System.Collections.Generic;

namespace Boomlagoon.JSON
{
	public class JSONArray
	{
		private readonly List<JSONValue> _values = new List<JSONValue>();

		/// <summary>Null when the text is not JSON or not an array.</summary>
		public static JSONArray Parse(string text)
		{
			JSONValue value = JSONValue.ParseText(text);
			return value != null && value.Type == JSONValueType.Array ? value.Array : null;
		}

		public void Add(JSONValue value)
		{
			_values.Add(value);
		}

		public int Length
		{
			get { return _values.Count; }
		}

		/// <summary>Null where the array holds a JSON null.</summary>
		public JSONValue this[int index]
		{
			get { return _values[index]; }
		}

		public override string ToString()
		{
			return "[" + string.Join(",", _values.ConvertAll(JSONValue.Text)) + "]";
		}
	}
}
