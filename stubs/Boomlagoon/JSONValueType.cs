// Stand-in for Boomlagoon.JSON's value kinds (the library's JSONValue/JSONObject/JSONArray are missing from src).
namespace Boomlagoon.JSON
{
	public enum JSONValueType
	{
		String,
		Number,
		Object,
		Array,
		Boolean,
	}
}
