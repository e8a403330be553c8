// Stand-in for the AMUtils JSON library (AMJSONObject): parsing and building handed on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace AMUtils
{
	/// <summary>A JSON value: an object's fields, or a number (n), a string (str) or a bool (b).</summary>
	public class AMJSONObject
	{
		JsonNode node;

		public float n;
		public string str;
		public bool b;
		/// <summary>An array's items, or an object's values in the order of keys.</summary>
		public List<AMJSONObject> list = new List<AMJSONObject>();
		public List<string> keys = new List<string>();

		public bool IsNumber { get; private set; }
		public bool IsString { get; private set; }

		public AMJSONObject()
		{
			node = new JsonObject();
		}

		/// <summary>Parses a JSON text; a malformed one gives an object without fields.</summary>
		public AMJSONObject(string json, bool unused)
		{
			try
			{
				node = JsonNode.Parse(json ?? "");
			}
			catch (JsonException)
			{
				node = new JsonObject();
			}
			Read();
		}

		AMJSONObject(JsonNode value)
		{
			node = value;
			Read();
		}

		void Read()
		{
			if (node is JsonArray array)
			{
				foreach (JsonNode item in array)
				{
					list.Add(new AMJSONObject(item));
				}
			}
			if (node is JsonObject obj)
			{
				foreach (KeyValuePair<string, JsonNode> field in obj)
				{
					keys.Add(field.Key);
					list.Add(new AMJSONObject(field.Value));
				}
			}
			if (!(node is JsonValue value))
			{
				return;
			}
			switch (value.GetValueKind())
			{
				case JsonValueKind.Number:
					IsNumber = true;
					n = (float)value.GetValue<double>();
					break;
				case JsonValueKind.String:
					IsString = true;
					str = value.GetValue<string>();
					break;
				case JsonValueKind.True:
				case JsonValueKind.False:
					b = value.GetValue<bool>();
					break;
			}
		}

		public bool HasField(string name)
		{
			return node is JsonObject obj && obj.ContainsKey(name);
		}

		public bool HasFields(string[] names)
		{
			foreach (string name in names)
			{
				if (!HasField(name))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>The field's value, or null when the field is missing.</summary>
		public AMJSONObject GetField(string name)
		{
			return HasField(name) ? new AMJSONObject(node[name]) : null;
		}

		public void AddField(string name, int value)
		{
			((JsonObject)node)[name] = value;
		}

		public override string ToString()
		{
			return node == null ? "null" : node.ToJsonString();
		}
	}
}
