// Stands in for Boomlagoon.JSON (JSONObject): a working replacement on System.Text.Json.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Boomlagoon.JSON
{
	public class JSONObject
	{
		static readonly JsonSerializerOptions Compact = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		JsonObject values = new JsonObject();

		// As the original: null when the text is not a JSON object.
		public static JSONObject Parse(string text)
		{
			try { return new JSONObject { values = JsonNode.Parse(text ?? "") as JsonObject ?? throw new JsonException() }; }
			catch (JsonException) { return null; }
		}

		public string GetString(string key)
		{
			return values[key] is JsonValue v && v.TryGetValue(out string s) ? s : null;
		}

		public bool GetBoolean(string key)
		{
			return values[key] is JsonValue v && v.TryGetValue(out bool b) && b;
		}

		public void Add(string key, bool value) { values[key] = value; }

		public void Add(string key, string value) { values[key] = value; }

		public void Clear() { values.Clear(); }

		public override string ToString() { return values.ToJsonString(Compact); }
	}
}
