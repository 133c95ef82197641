// stand-in for LitJSON's JsonMapper: reads JSON into the caller's classes through System.Text.Json
using System.Text.Json;

namespace LitJson
{
	public class JsonMapper
	{
		static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static T ToObject<T> (string json)
		{
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}
}
