/*
 * Defines the JSON shapes of API replies, mapped to the server's field names with JsonProperty.
 * WinningHistoryResponse receives its status as a string and relies on ParseStringConverter to
 * turn it into a long and back.
 */
using System;
using Newtonsoft.Json;

namespace Pelrevel.Roulette.Networking.Responses
{
    /// <summary>
    /// Field names follow the token endpoint's reply, including the dot-prefixed .issued and
    /// .expires keys.
    /// </summary>
    [Serializable]
    public class LoginResponse
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }

        [JsonProperty("userName")]
        public string UserName { get; set; }

        [JsonProperty(".issued")]
        public string Issued { get; set; }

        [JsonProperty(".expires")]
        public string Expires { get; set; }
    }

    [Serializable]
    public class WinningHistoryResponse
    {
        [JsonProperty("status")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long Status { get; set; }

        [JsonProperty("winningNumberData")]
        public long[]  WinningNumberData { get; set; }
    }
    
    internal class ParseStringConverter : JsonConverter
    {
        /// <summary>
        /// Applies only to long and nullable long.
        /// </summary>
        public override bool CanConvert(Type t) => t == typeof(long) || t == typeof(long?);
    
        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            // A JSON null becomes null, which suits a nullable long target.
            if (reader.TokenType == JsonToken.Null) return null;
            var value = serializer.Deserialize<string>(reader);
            long l;
            // For example, "42" returns 42, while "abc" or an empty string throws.
            if (long.TryParse(value, out l))
            {
                return l;
            }
            throw new Exception("Cannot unmarshal type long");
        }
    
        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            if (untypedValue == null)
            {
                serializer.Serialize(writer, null);
                return;
            }
            var value = (long)untypedValue;
            // Writes the number back as a string, so 42 becomes "42", the format ReadJson expects.
            serializer.Serialize(writer, value.ToString());
        }
        
        /// <summary>
        /// Shared instance for registering the converter in code; the attribute on Status creates
        /// its own instance.
        /// </summary>
        public static readonly ParseStringConverter Singleton = new ParseStringConverter();
    }
}
