// Stand-in for Boomlagoon.JSON.JSONValue: one JSON value (string, number, object, array or boolean; a JSON null is C# null).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Boomlagoon.JSON
{
	public class JSONValue
	{
		public JSONValueType Type { get; private set; }
		public string Str { get; private set; }
		public double Number { get; private set; }
		public JSONObject Obj { get; private set; }
		public JSONArray Array { get; private set; }
		public bool Boolean { get; private set; }

		public JSONValue(string str) { Type = JSONValueType.String; Str = str; }
		public JSONValue(double number) { Type = JSONValueType.Number; Number = number; }
		public JSONValue(JSONObject obj) { Type = JSONValueType.Object; Obj = obj; }
		public JSONValue(JSONArray array) { Type = JSONValueType.Array; Array = array; }
		public JSONValue(bool boolean) { Type = JSONValueType.Boolean; Boolean = boolean; }

		/// <summary>The value as JSON text: a string comes back quoted.</summary>
		public override string ToString()
		{
			switch (Type)
			{
				case JSONValueType.String: return JsonConvert.ToString(Str);
				case JSONValueType.Number: return JsonConvert.ToString(Number);
				case JSONValueType.Object: return Obj.ToString();
				case JSONValueType.Array: return Array.ToString();
				default: return Boolean ? "true" : "false";
			}
		}

		/// <summary>JSON text of a value that may be null.</summary>
		internal static string Text(JSONValue value)
		{
			return value == null ? "null" : value.ToString();
		}

		/// <summary>Reads JSON text into a tree of values; null when the text is not JSON.</summary>
		internal static JSONValue ParseText(string text)
		{
			if (text == null)
				return null;
			try
			{
				using (JsonTextReader reader = new JsonTextReader(new System.IO.StringReader(text)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
				{
					JToken token = JToken.ReadFrom(reader);
					if (reader.Read())
						return null;
					return From(token);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static JSONValue From(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					JSONObject obj = new JSONObject();
					foreach (JProperty property in ((JObject)token).Properties())
						obj.Add(property.Name, From(property.Value));
					return new JSONValue(obj);
				case JTokenType.Array:
					JSONArray array = new JSONArray();
					foreach (JToken item in (JArray)token)
						array.Add(From(item));
					return new JSONValue(array);
				case JTokenType.Integer:
				case JTokenType.Float:
					return new JSONValue(token.Value<double>());
				case JTokenType.Boolean:
					return new JSONValue(token.Value<bool>());
				case JTokenType.Null:
					return null;
				default:
					return new JSONValue(token.Value<string>());
			}
		}
	}
}
