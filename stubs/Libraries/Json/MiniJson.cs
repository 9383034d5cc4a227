// Small working replacement of MiniJSON (global MiniJson and Stan's ANMiniJSON.Json), written from its callers: JSON to/from Dictionary<string,object> / List<object>, via Newtonsoft.Json.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>Objects become Dictionary&lt;string,object&gt;, arrays List&lt;object&gt;, numbers long or double; invalid input gives null.</summary>
public static class MiniJson
{
    public static object Deserialize(string json)
    {
        return JsonTree.Parse(json, false);
    }
}

namespace ANMiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            // Objects other than dictionaries, lists and primitives are written by Newtonsoft with
            // their public members, where MiniJSON writes their ToString() as a JSON string.
            return JsonConvert.SerializeObject(obj);
        }
    }
}

/// <summary>Turns JSON text into plain collections (generic ones, or Hashtable/ArrayList for UnityHTTP).</summary>
internal static class JsonTree
{
    public static object Parse(string json, bool legacyCollections)
    {
        if (json == null) return null;
        try
        {
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
            {
                var token = JToken.ReadFrom(reader);
                if (reader.Read() && reader.TokenType != JsonToken.Comment) return null; // trailing text
                return Convert(token, legacyCollections);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object Convert(JToken token, bool legacy)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                if (legacy)
                {
                    var table = new Hashtable();
                    foreach (var p in (JObject)token) table[p.Key] = Convert(p.Value, true);
                    return table;
                }
                var dict = new Dictionary<string, object>();
                foreach (var p in (JObject)token) dict[p.Key] = Convert(p.Value, false);
                return dict;
            case JTokenType.Array:
                IList list = legacy ? new ArrayList() : new List<object>();
                foreach (var item in (JArray)token) list.Add(Convert(item, legacy));
                return list;
            case JTokenType.Integer:
                var v = ((JValue)token).Value;
                // A whole number beyond long becomes a double here; MiniJSON's own long parse
                // gives 0.
                return v is long ? v : System.Convert.ToDouble(v);
            case JTokenType.Float:
                return System.Convert.ToDouble(((JValue)token).Value);
            case JTokenType.Null:
            case JTokenType.Undefined:
                return null;
            default:
                return ((JValue)token).Value;
        }
    }
}
