// Stand-in for JSONObject, the JSON reader the game carries (global namespace): a node parsed from
// JSON text with System.Text.Json, read by field name. Only what src/ calls.
using System.Text.Json;

public class JSONObject
{
	readonly JsonElement element;
	readonly bool hasValue;

	/// <summary>Parses the text; text that is null or not JSON gives a node with no fields.</summary>
	public JSONObject(string str)
	{
		if (str == null)
		{
			return;
		}
		try
		{
			using (JsonDocument document = JsonDocument.Parse(str))
			{
				element = document.RootElement.Clone();
				hasValue = true;
			}
		}
		catch (JsonException)
		{
		}
	}

	JSONObject(JsonElement element)
	{
		this.element = element;
		hasValue = true;
	}

	/// <summary>The string value of a string node; null for any other node.</summary>
	public string str
	{
		get { return hasValue && element.ValueKind == JsonValueKind.String ? element.GetString() : null; }
	}

	/// <summary>The named field of an object node, or null when there is no such field.</summary>
	public JSONObject GetField(string name)
	{
		JsonElement field;
		if (hasValue && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out field))
		{
			return new JSONObject(field);
		}
		return null;
	}
}
