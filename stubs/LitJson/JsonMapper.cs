// Stand-in for LitJson (no registry serves it): JsonMapper hands on to Newtonsoft.Json. Public
// fields go both ways, enums as numbers, and a list field read from JSON replaces the one the
// constructor made rather than being added to.
using Newtonsoft.Json;

namespace LitJson
{
	public enum JsonType
	{
		Array
	}

	public class JsonData
	{
		public JsonData(JsonType type)
		{
		}
	}

	public static class JsonMapper
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

		public static string ToJson(object obj)
		{
			return JsonConvert.SerializeObject(obj, settings);
		}

		public static T ToObject<T>(string json, JsonData instance)
		{
			return JsonConvert.DeserializeObject<T>(json, settings);
		}
	}
}
