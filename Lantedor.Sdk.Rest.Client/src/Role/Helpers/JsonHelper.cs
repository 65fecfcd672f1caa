namespace Lantedor.Sdk.Rest.Client.Role.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.Net.Http;

    /// <summary>
    /// Helper class to easily extract tokens from rest request.
    /// </summary>
    public partial class JsonHelper
    {
        public static string FormatJson(string str)
        {
            // This serializes the string itself as a JSON string literal, quoting and escaping it.
            // It does not reformat JSON that the string contains.
            return JsonConvert.SerializeObject(str, Formatting.Indented);
        }

        public static Dictionary<string, string> SerializeGuid(Guid value)
        {
            Dictionary<string, string> obj = new Dictionary<string, string>();
            obj.Add("Id", value.ToString());
            return obj;
        }

        public static Dictionary<string, string> SerializeInt(int value)
        {
            Dictionary<string, string> obj = new Dictionary<string, string>();
            obj.Add("Id", value.ToString());
            return obj;
        }

        /// <summary>
        /// Extract token from JSON to return any convertable object.
        /// </summary>
        /// <param name="obj">object that contains the token</param>
        /// <param name="tokenId">token name to search for</param>
        /// <param name="tokenType">type to return when convert</param>
        /// <param name="optional">flag to do exceptin if the token is not found</param>
        /// <returns>object from token</returns>
        public static object ExtractToken(JToken obj, string tokenId, Type tokenType, bool optional)
        {
            // Both a missing token and an explicit JSON null count as absent; they throw a 400
            // only when optional is false.
            var token = obj.SelectTokenIgnoreCase(tokenId);

            // error ?
            if (token == null || token.Type == JTokenType.Null)
            {
                if (!optional)
                {
                    RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Token {tokenId} is not optional");
                }
                return null;
            }

            // get type
            TypeConverter typeConvert = TypeDescriptor.GetConverter(tokenType);

            // try convert it
            object value;
            try
            {
                // The conversion goes through the type's TypeConverter using token.ToString(). Any
                // exception from the converter is turned into a 400 "wrong type" response.
                value = typeConvert.ConvertFromString(token.ToString());
            }
            catch (Exception)
            {
                RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Token {tokenId} is wrong type");
                return null;
            }

            // return the value
            return value;
        }

        /// <summary>
        /// Extract token from JSON to return native token value.
        /// </summary>
        /// <typeparam name="T">type of token to return</typeparam>
        /// <param name="obj">object that contains the token</param>
        /// <param name="tokenId">token name to search for</param>
        /// <param name="optional">flag to do exceptin if the token is not found</param>
        /// <returns>the token value</returns>
        public static bool ExtractToken<T>(JToken obj, string tokenId, bool optional, Action<T> setter)
            where T : struct
        {
            T? value = ExtractToken<T>(obj, tokenId, optional);

            if (value.HasValue)
            {
                setter(value.Value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Extract token from JSON to return a value type; null when the token is absent and
        /// optional.
        /// </summary>
        /// <typeparam name="T">type of token to return</typeparam>
        /// <param name="obj">object that contains the token</param>
        /// <param name="tokenId">token name to search for</param>
        /// <param name="optional">flag to do exceptin if the token is not found</param>
        /// <returns>the token value</returns>
        public static T? ExtractToken<T>(JToken obj, string tokenId, bool optional)
            where T : struct
        {
            return (T?)ExtractToken(obj, tokenId, typeof(T), optional);
        }

        /// <summary>
        /// Extract token from JSON to return native token value.
        /// </summary>
        /// <param name="obj">object that contains the token</param>
        /// <param name="tokenId">token name to search for</param>
        /// <param name="optional">flag to do exceptin if the token is not found</param>
        /// <returns>the token value</returns>
        public static string ExtractToken(JToken obj, string tokenId, bool optional)
        {
            // Unlike the other extractors, this one returns an explicit JSON null as its token
            // text instead of treating it as absent.
            var jtoken = obj.SelectTokenIgnoreCase(tokenId);

            // error ?
            if (jtoken == null)
            {
                if (!optional)
                {
                    RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Token {tokenId} is not optional");
                }
                return null;
            }

            return jtoken.ToString();
        }

        public static bool ExtractToken(JToken obj, string token, bool optional, Action<string> setter)
        {
            // The setter runs only when the token exists, so properties the caller already holds
            // keep their values for keys that are missing.
            string value = ExtractToken(obj, token, optional);
            if (value != null)
            {
                setter(value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Extract Enum from JSON to return native token value.
        /// </summary>
        /// <typeparam name="T">type of token to return</typeparam>
        /// <param name="obj">object that contains the token</param>
        /// <param name="tokenId">token name to search for</param>
        /// <param name="optional">flag to do exceptin if the token is not found</param>
        /// <returns>the token value</returns>
        public static T? ExtractEnumToken<T>(JToken obj, string tokenId, bool optional)
            where T : struct
        {
            // Get token
            var token = obj.SelectTokenIgnoreCase(tokenId);

            // error ?
            if (token == null || token.Type == JTokenType.Null)
            {
                if (!optional)
                {
                    RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Token {tokenId} is not optional");
                }
                return null;
            }

            // Parse token accoridng type
            return EnumerationHelper.ParseEnum<T>(token.ToString());
        }

        public static bool ExtractEnumToken<T>(JToken obj, string token, bool optional, Action<T> setter)
            where T : struct
        {
            T? value = ExtractEnumToken<T>(obj, token, optional);

            if (value.HasValue)
            {
                setter(value.Value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Extract JObject from JSON to return native token value.
        /// </summary>
        /// <param name="obj">object that contains the token</param>
        /// <param name="tokenId">token name to search for</param>
        /// <param name="optional">flag to do exceptin if the token is not found</param>
        /// <returns>the token value</returns>
        public static JObject ExtractJObjectToken(JToken obj, string tokenId, bool optional)
        {
            // Get token
            var token = obj.SelectTokenIgnoreCase(tokenId);

            // error ?
            if (token == null || token.Type == JTokenType.Null)
            {
                if (!optional)
                {
                    RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Token {tokenId} is not optional");
                }
                return null;
            }

            // Get token
            return token.Value<JObject>();
        }

        public static bool ExtractJObjectToken(JToken obj, string tokenId, bool optional, Action<JObject> setter)
        {
            JObject value = ExtractJObjectToken(obj, tokenId, optional);
            if (value != null)
            {
                setter(value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Extract JArray from JSON to return native token value.
        /// </summary>
        /// <param name="obj">object that contains the token</param>
        /// <param name="tokenId">token name to search for</param>
        /// <param name="optional">flag to do exceptin if the token is not found</param>
        /// <returns>the token value</returns>
        public static JArray ExtractJArrayToken(JToken obj, string tokenId, bool optional)
        {
            // Get token
            var token = obj.SelectTokenIgnoreCase(tokenId);

            // error ?
            if (token == null || token.Type == JTokenType.Null)
            {
                if (!optional)
                {
                    RequestHelper.ThrowResponseException(HttpStatusCode.BadRequest, $"Token {tokenId} is not optional");
                }
                return null;
            }

            // Get token
            return JArray.Parse(token.ToString());
        }

        public static async Task<JObject> GetRequestBodyAsync(HttpRequestMessage request)
        {
            try
            {
                string requestBody;
                // Try to ready as a ByteArray (Edge webserver ?) 
                if (request.Content.GetType() == typeof(ByteArrayContent))
                {
                    var buffer = await request.Content.ReadAsByteArrayAsync();
                    requestBody = Encoding.UTF8.GetString(buffer);
                }
                else
                {
                    requestBody = await request.Content.ReadAsStringAsync();
                }
                // Every failure, including a missing body, invalid JSON or a top-level array,
                // returns null. Callers must check for null rather than catch an exception.
                return JObject.Parse(requestBody);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<JArray> GetRequestBodyAsArrayAsync(HttpRequestMessage request)
        {
            try
            {
                string requestBody;
                // Try to ready as a ByteArray (Edge webserver ?) 
                if (request.Content.GetType() == typeof(ByteArrayContent))
                {
                    var buffer = await request.Content.ReadAsByteArrayAsync();
                    requestBody = Encoding.UTF8.GetString(buffer);
                }
                else
                {
                    requestBody = await request.Content.ReadAsStringAsync();
                }
                // Same as GetRequestBodyAsync, except that the body must be a top-level JSON
                // array; anything else returns null.
                return JArray.Parse(requestBody);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
