using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace DBData.Json
{
    public static class Json
    {
        /// <summary>
        /// Null gives null, so a caller can test the query text before reading it.
        /// </summary>
        public static JObject ToJObject(string json)
        {
            return json == null ? null : JObject.Parse(json);
        }

        /// <summary>
        /// Throws for null or malformed JSON.
        /// </summary>
        public static List<T> ToList<T>(this string json)
        {
            return JsonConvert.DeserializeObject<List<T>>(json);
        }
    }
}
