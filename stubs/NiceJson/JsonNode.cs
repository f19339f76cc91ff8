// Stand-in for NiceJson (JsonNode, JsonObject, JsonArray): parsing is handed on to System.Text.Json; a value node casts to its text.
using System.Text.Json;

namespace NiceJson
{
	public abstract class JsonNode
	{
		protected readonly JsonElement element;

		protected JsonNode(JsonElement element)
		{
			this.element = element;
		}

		public static JsonNode ParseJsonString(string json)
		{
			try {
				using (JsonDocument doc = JsonDocument.Parse(json)) {
					return wrap(doc.RootElement.Clone());
				}
			} catch (JsonException) {
				return null;
			}
		}

		internal static JsonNode wrap(JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				return new JsonObject(e);
			case JsonValueKind.Array:
				return new JsonArray(e);
			default:
				return new JsonValue(e);
			}
		}

		public string ToJsonString()
		{
			return element.GetRawText();
		}

		public override string ToString()
		{
			return ToJsonString();
		}

		public static explicit operator string(JsonNode node)
		{
			if (node == null || node.element.ValueKind == JsonValueKind.Null) {
				return null;
			}
			if (node.element.ValueKind == JsonValueKind.String) {
				return node.element.GetString();
			}
			return node.element.GetRawText();
		}
	}

	public class JsonValue : JsonNode
	{
		internal JsonValue(JsonElement element) : base(element)
		{
		}
	}

	public class JsonArray : JsonNode
	{
		internal JsonArray(JsonElement element) : base(element)
		{
		}

		public int Count {
			get { return element.GetArrayLength(); }
		}

		public JsonNode this[int index] {
			get { return wrap(element[index]); }
		}
	}

	public class JsonObject : JsonNode
	{
		internal JsonObject(JsonElement element) : base(element)
		{
		}

		public bool ContainsKey(string key)
		{
			JsonElement value;
			return element.TryGetProperty(key, out value);
		}

		public JsonNode this[string key] {
			get {
				JsonElement value;
				return element.TryGetProperty(key, out value) ? wrap(value) : null;
			}
		}
	}
}
