// Stand-in for JsonFx (JsonFx.Json): JSON through System.Text.Json, public fields included.
using System.Text.Json;

namespace JsonFx.Json
{
	public static class JsonReader
	{
		internal static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		public static T Deserialize<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	public static class JsonWriter
	{
		public static string Serialize(object value) => JsonSerializer.Serialize(value, value.GetType(), JsonReader.options);
	}
}
