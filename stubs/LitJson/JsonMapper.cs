// Stand-in for LitJson's JsonMapper (the library is not shipped here); Newtonsoft.Json does the work.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public static class JsonMapper
    {
        // LitJson writes compact JSON, non-ASCII characters escaped, byte arrays as arrays of numbers (and reads them back).
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            StringEscapeHandling = StringEscapeHandling.EscapeNonAscii,
            Converters = { new ByteArrayAsNumbers() },
        };

        public static JsonData ToObject(string json)
        {
            using (var reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None })
                return JsonData.From(JToken.ReadFrom(reader));
        }

        public static T ToObject<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, Formatting.None, settings);

        class ByteArrayAsNumbers : JsonConverter
        {
            public override bool CanConvert(Type t) => t == typeof(byte[]);
            public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s) =>
                r.TokenType == JsonToken.Null ? null : s.Deserialize<System.Collections.Generic.List<byte>>(r).ToArray();
            public override void WriteJson(JsonWriter w, object value, JsonSerializer s)
            {
                w.WriteStartArray();
                foreach (byte b in (byte[])value) w.WriteValue(b);
                w.WriteEndArray();
            }
        }
    }
}
