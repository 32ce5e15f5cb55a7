// Stand-in for Prime31's Json helper: hands on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace Prime31 {
	public static class Json {
		public static object jsonDecode(string json) {
			try {
				using (JsonDocument doc = JsonDocument.Parse(json)) {
					return Convert(doc.RootElement);
				}
			} catch (JsonException) {
				return null;
			} catch (System.ArgumentNullException) {
				return null;
			}
		}

		static object Convert(JsonElement e) {
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject()) { dict[p.Name] = Convert(p.Value); }
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray()) { list.Add(Convert(item)); }
				return list;
			case JsonValueKind.Number:
				long l;
				return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}
	}
}
