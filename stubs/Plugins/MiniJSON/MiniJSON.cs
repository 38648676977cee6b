// Stands in for the old static MiniJSON class: objects decode to Hashtable, arrays to ArrayList,
// whole numbers to int (long when larger), other numbers to double; text that is not JSON decodes
// to null. The parsing and writing are done by the Newtonsoft.Json package (13.0.4).
using System.Collections;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class MiniJSON
{
	public static object JsonDecode(string json)
	{
		if (string.IsNullOrEmpty(json))
			return null;
		try
		{
			JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
			return ToPlain(JToken.ReadFrom(reader));
		}
		catch (JsonException)
		{
			return null;
		}
	}

	public static object JsonDecodeFromBinary(byte[] json)
	{
		return json == null ? null : JsonDecode(Encoding.UTF8.GetString(json));
	}

	public static string JsonEncode(object json)
	{
		return JsonConvert.SerializeObject(json);
	}

	public static byte[] JsonEncodeToBinary(object json)
	{
		return Encoding.UTF8.GetBytes(JsonEncode(json));
	}

	static object ToPlain(JToken token)
	{
		switch (token.Type)
		{
			case JTokenType.Object:
				Hashtable table = new Hashtable();
				foreach (JProperty property in ((JObject)token).Properties())
					table[property.Name] = ToPlain(property.Value);
				return table;
			case JTokenType.Array:
				ArrayList list = new ArrayList();
				foreach (JToken item in token)
					list.Add(ToPlain(item));
				return list;
			default:
				object value = ((JValue)token).Value;
				if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue)
					return (int)(long)value;
				return value;
		}
	}
}
