// A small working replacement for MiniJSON, handing on to System.Text.Json. Deserialize gives
// List<object>, Dictionary<string, object>, string, long, double, bool or null; null for no text.
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		static JsonSerializerOptions	options		=	new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static string Serialize(object obj) { return JsonSerializer.Serialize(obj, options); }

		public static object Deserialize(string json)
		{
			if (string.IsNullOrEmpty(json)) return null;
			using (JsonDocument document = JsonDocument.Parse(json)) return Read(document.RootElement);
		}

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Array:	return e.EnumerateArray().Select(Read).ToList();
				case JsonValueKind.Object:	return e.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value));
				case JsonValueKind.String:	return e.GetString();
				case JsonValueKind.Number:	long l; return e.TryGetInt64(out l) ? l : (object)e.GetDouble();
				case JsonValueKind.True:	return true;
				case JsonValueKind.False:	return false;
				default:					return null;
			}
		}
	}
}
