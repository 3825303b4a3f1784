// Stands in for the JSON reader that the YouMe SDK carries (YouMe.JsonMapper, YouMe.JsonData); the
// parsing is handed on to the Newtonsoft.Json package.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace YouMe
{
    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            JsonTextReader reader = new JsonTextReader(new System.IO.StringReader(json));
            reader.DateParseHandling = DateParseHandling.None;
            return new JsonData(JToken.ReadFrom(reader));
        }
    }

    /// <summary>One value of a parsed JSON text; a key that an object lacks reads as null.</summary>
    public sealed class JsonData
    {
        private readonly JToken token;

        internal JsonData(JToken token)
        {
            this.token = token;
        }

        public JsonData this[string key]
        {
            get
            {
                JObject obj = token as JObject;
                JToken value = obj == null ? null : obj[key];
                return value == null || value.Type == JTokenType.Null ? null : new JsonData(value);
            }
        }

        public JsonData this[int index]
        {
            get { return new JsonData(((JArray)token)[index]); }
        }

        public int Count
        {
            get { return token is JContainer ? ((JContainer)token).Count : 0; }
        }

        public string ToJson()
        {
            return token.ToString(Formatting.None);
        }

        public override string ToString()
        {
            return token.Type == JTokenType.String ? (string)token : ToJson();
        }

        public static explicit operator string(JsonData data)
        {
            return data == null ? null : (string)data.token;
        }

        public static explicit operator int(JsonData data)
        {
            return (int)data.token;
        }
    }
}
