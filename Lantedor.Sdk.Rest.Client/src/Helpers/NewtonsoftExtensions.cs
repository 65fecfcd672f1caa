using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Helpers;

/// <summary>
/// Extension helpers that read JSON fields by name without regard to letter case, returning null
/// when the field is absent or holds JSON null.
/// </summary>
public static class NewtonsoftExtensions
{
    /// <summary>
    /// Selects the token ignore case.
    /// </summary>
    /// <param name="objToken">The object token.</param>
    /// <param name="path">The path.</param>
    public static JToken SelectTokenIgnoreCase(this JToken objToken, string path) {
        // Only a JObject's direct properties are searched; any other token kind, including arrays
        // and values, yields null. The path is compared as one whole property name, not as a JSON
        // path.
        if (objToken is JObject obj) {
            // Both sides are lowered with the current culture, so names differing only in case
            // match; when several keys match, the first in property order wins.
            path = path.ToLower();
            foreach (KeyValuePair<string, JToken> pair in obj) {
                if (pair.Key.ToLower() == path) {
                    return pair.Value;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Removes the token ignore case.
    /// </summary>
    /// <param name="objToken">The object token.</param>
    /// <param name="path">The path.</param>
    public static void RemoveTokenIgnoreCase(this JToken objToken, string path) {
        // The token must be a JObject: any other token kind makes obj null and the loop throws.
        JObject obj = objToken as JObject;
        path = path.ToLower();
        string keyRemove = null;
        foreach (KeyValuePair<string, JToken> pair in obj) {
            if (pair.Key.ToLower() == path) {
                // The key is kept with its actual casing because JObject.Remove matches names
                // exactly.
                keyRemove = pair.Key;
                // Only the first case-insensitive match is removed; other keys differing only in
                // case stay.
                break;
            }
        }

        if (keyRemove != null) {
            obj.Remove(keyRemove);
        }
    }

    /// <summary>
    /// Selects a Guid token.
    /// </summary>
    /// <param name="objToken">The object token.</param>
    /// <param name="tokenId">The token identifier.</param>
    public static Guid? SelectGuidToken(this JToken objToken, string tokenId)
    {
        var guid = Guid.Empty;
        var token = objToken.SelectTokenIgnoreCase(tokenId);
        if (token == null || token.Type == JTokenType.Null)
            return null;
        // A value that is not a valid Guid text yields null rather than throwing.
        if (!Guid.TryParse(token.ToString(), out guid))
            return null;
        return guid;
    }

    /// <summary>
    /// Selects a string token.
    /// </summary>
    /// <param name="objToken">The object token.</param>
    /// <param name="tokenId">The token identifier.</param>
    public static string SelectStringToken(this JToken objToken, string tokenId)
    {
        var token = objToken.SelectTokenIgnoreCase(tokenId);
        if (token == null || token.Type == JTokenType.Null)
            return null;
        return token.ToString();
    }

    /// <summary>
    /// Selects a boolean token.
    /// </summary>
    /// <param name="objToken">The object token.</param>
    /// <param name="tokenId">The token identifier.</param>
    public static bool? SelectBoolToken(this JToken objToken, string tokenId)
    {
        var token = objToken.SelectTokenIgnoreCase(tokenId);
        if (token == null || token.Type == JTokenType.Null)
            return null;
        // Value<bool> converts the token and throws when it cannot, so a non-boolean string such
        // as "yes" fails here.
        return token.Value<bool>();
    }

    /// <summary>
    /// Selects an int 32 token.
    /// </summary>
    /// <param name="objToken">The object token.</param>
    /// <param name="tokenId">The token identifier.</param>
    public static int? SelectIntToken(this JToken objToken, string tokenId)
    {
        var token = objToken.SelectTokenIgnoreCase(tokenId);
        if (token == null || token.Type == JTokenType.Null)
            return null;
        // A number outside the int range or a non-numeric string throws instead of returning null.
        return token.Value<int>();
    }

    /// <summary>
    /// Selects a int 64 token.
    /// </summary>
    /// <param name="objToken">The object token.</param>
    /// <param name="tokenId">The token identifier.</param>
    public static long? SelectLongToken(this JToken objToken, string tokenId)
    {
        var token = objToken.SelectTokenIgnoreCase(tokenId);
        if (token == null || token.Type == JTokenType.Null)
            return null;
        return token.Value<long>();
    }

    /// <summary>
    /// Selects a double token.
    /// </summary>
    /// <param name="objToken">The object token.</param>
    /// <param name="tokenId">The token identifier.</param>
    public static double? SelectDoubleToken(this JToken objToken, string tokenId)
    {
        var token = objToken.SelectTokenIgnoreCase(tokenId);
        if (token == null || token.Type == JTokenType.Null)
            return null;
        return token.Value<double>();
    }

    /// <summary>
    /// Selects a JObject token.
    /// </summary>
    /// <param name="objToken">The object token.</param>
    /// <param name="tokenId">The token identifier.</param>
    public static JObject SelectJObjectToken(this JToken objToken, string tokenId)
    {
        var token = objToken.SelectTokenIgnoreCase(tokenId);
        if (token == null || token.Type == JTokenType.Null)
            return null;
        var sValue = token.ToString();
        // ToString on an empty string token gives "", which is returned as null instead of failing
        // to parse.
        if (string.IsNullOrEmpty(sValue))
            return null;
        // The token is serialized and reparsed, so the result is a separate copy and edits to it
        // do not reach objToken; a non-object token throws here.
        return JObject.Parse(token.ToString());
    }

    /// <summary>
    /// Selects a JArray token.
    /// </summary>
    /// <param name="objToken">The object token.</param>
    /// <param name="tokenId">The token identifier.</param>
    public static JArray SelectJArrayToken(this JToken objToken, string tokenId)
    {
        var token = objToken.SelectTokenIgnoreCase(tokenId);
        if (token == null || token.Type == JTokenType.Null)
            return null;
        // Reparsing gives a detached copy; a token that is not an array throws.
        return JArray.Parse(token.ToString());
    }

    /// <summary>
    /// Selects a byte array token.
    /// </summary>
    /// <param name="objToken">The object token.</param>
    /// <param name="tokenId">The token identifier.</param>
    public static byte[] SelectByteArrayToken(this JToken objToken, string tokenId)
    {
        var token = objToken.SelectTokenIgnoreCase(tokenId);
        if (token == null || token.Type == JTokenType.Null)
            return null;
        // Conversion to byte[] reads a string token as base64.
        return token.Value<byte[]>();
    }

    /// <summary>
    /// Selects a DateTime token.
    /// </summary>
    /// <param name="objToken">The object token.</param>
    /// <param name="tokenId">The token identifier.</param>
    public static DateTime? SelectDateTimeToken(this JToken objToken, string tokenId)
    {
        var token = objToken.SelectTokenIgnoreCase(tokenId);
        if (token == null || token.Type == JTokenType.Null)
            return null;
        return token.Value<DateTime>();
    }

    /// <summary>
    /// If the <paramref name="key"/> already exists in the <paramref name="obj"/>, cannot add it.
    /// Instead, we have to update it.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    public static void AddOrUpdate(this JObject obj, string key, JToken value) {
        // The lookup ignores case and the write below goes to the matched property, so an
        // existing "Name" with key "name" is replaced and keeps its stored casing.
        var existToken = obj.SelectTokenIgnoreCase(key);
        if (existToken == null) {
            obj.Add(key, value);
        } else {
            ((JProperty)existToken.Parent).Value = value;
        }
    }

    /// <summary>
    /// Selects a value from the Json object, safely.
    /// If the value is empty or null, return the default value. Otherwise, convert it into T.
    /// 
    /// For string type, we need the empty string, since it's used by default in various places.
    /// For example, ToString will always return string, when we convert it into other types,
    /// we will have null exception where we tried to convert null into string, which crashes the app.
    /// </summary>
    /// <param name="objToken">The object token.</param>
    public static T ToSafeValue<T>(this JToken objToken) {
        // Strings are returned as stored, with no empty-to-default mapping.
        var remain = typeof(T);

        if (remain == typeof(string)) {
            return objToken.Value<T>();
        }

        // For non-string targets an empty string means "no value": "" becomes 0, false or null
        // instead of a conversion error.
        if (objToken.Type == JTokenType.String) {
            var value = objToken.Value<string>();
            if (value.Length == 0) {
                return default;
            }
        }

        if (objToken.Type == JTokenType.Null) {
            return default;
        }

        // Any remaining conversion failure also gives default, so bad input for T is silent.
        return objToken.ToObjectOrDefault<T>();
    }

    /// <summary>
    /// Output the array to a string and clear it.
    /// </summary>
    /// <param name="array">The array.</param>
    /// <param name="formatting">The formatting.</param>
    public static string ToStringAndClear(this JArray array, Formatting formatting = Formatting.None) {
        // Serialization happens before Clear, since the returned text must hold the items being
        // dropped.
        var jsonString = JsonConvert.SerializeObject(array, formatting);
        array.Clear();
        return jsonString;
    }

    /// <summary>
    /// To the type of the object or default of the given type.
    /// </summary>
    /// <param name="objToken">The object token.</param>
    private static T ToObjectOrDefault<T>(this JToken objToken)
    {
        try
        {
            // Any exception from conversion is swallowed and turned into default(T).
            return objToken.ToObject<T>();
        }
        catch (Exception)
        {
            return default;
        }
    }
}
