// Stand-in for the JSON helper the services call (outside code that no registry serves): decodes to
// Hashtable, ArrayList, string, int (whole numbers that fit), double, bool or null, and encodes the
// same; System.Text.Json does the parsing and writing.
using System.Collections;
using System.Text.Json;

public static class JSON
{
	public static object JsonDecode(string json, ref bool success)
	{
		try
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				success = true;
				return Convert(document.RootElement);
			}
		}
		catch (JsonException)
		{
			success = false;
			return null;
		}
	}

	public static string JsonEncode(object json) { return JsonSerializer.Serialize(json); }

	static object Convert(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject()) table[property.Name] = Convert(property.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray()) list.Add(Convert(item));
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				int whole;
				return element.TryGetInt32(out whole) ? (object)whole : element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
