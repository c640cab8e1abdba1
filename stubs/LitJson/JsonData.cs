// Stand-in for LitJson's JsonData (the library is not shipped here): a parsed JSON value over a Newtonsoft JToken.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public class JsonData
    {
        readonly JToken token;

        JsonData(JToken token) { this.token = token; }

        // As in LitJson, a JSON null is a null reference.
        internal static JsonData From(JToken t) => t == null || t.Type == JTokenType.Null ? null : new JsonData(t);

        // A missing key throws, as LitJson's dictionary does.
        public JsonData this[string key]
        {
            get
            {
                var obj = token as JObject ?? throw new InvalidOperationException("Instance of JsonData is not a dictionary");
                if (!obj.TryGetValue(key, out var value)) throw new KeyNotFoundException("The given key '" + key + "' was not present in the dictionary.");
                return From(value);
            }
        }

        // A dictionary's keys, as LitJson's Keys gives them.
        public ICollection<string> Keys
        {
            get
            {
                var obj = token as JObject ?? throw new InvalidOperationException("Instance of JsonData is not a dictionary");
                return ((IDictionary<string, JToken>)obj).Keys;
            }
        }

        public JsonData this[int index]
        {
            get
            {
                // Only a list takes a position in this stub. LitJson also indexes an object's
                // entries in insertion order.
                var array = token as JArray ?? throw new InvalidOperationException("Instance of JsonData is not a list");
                return From(array[index]);
            }
        }

        public int Count
        {
            get
            {
                if (token is JContainer c) return c.Count;
                throw new InvalidOperationException("Instance of JsonData is not a collection");
            }
        }

        public static explicit operator bool(JsonData data)
        {
            if (data.token.Type != JTokenType.Boolean) throw new InvalidCastException("Instance of JsonData doesn't hold a boolean");
            return (bool)data.token;
        }

        // A leaf gives its value text (a string itself, a number its digits, a boolean True/False).
        public override string ToString()
        {
            switch (token.Type)
            {
                case JTokenType.Object: return "JsonData object";
                case JTokenType.Array: return "JsonData array";
                case JTokenType.Boolean: return ((bool)token).ToString();
                case JTokenType.Float: return ((double)token).ToString(CultureInfo.InvariantCulture);
                default: return Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture);
            }
        }
    }
}
