using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Helpers;

/// <summary>
/// Appends query-string parameters to a builder that must already hold at least one character,
/// normally the "?" of the URL.
/// </summary>
public static class QueryHelper
{
    /// <summary>
    /// Builds the element list.
    /// </summary>
    /// <param name="sb">The sb.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="list">The list.</param>
    public static void BuildElemList<T>(ref StringBuilder sb, string fieldName, ICollection<T> list)
    {
        // Must build something with a sense, like "fieldName=val1,val2,..." when using the GET method to list profiles within a profile group.
        if (list.Count > 0)
        {
            var i = 0;
            // A trailing "?" means this is the first parameter; otherwise "&" separates it. An
            // empty builder throws here.
            if (sb[sb.Length - 1] != '?') { sb.Append("&"); }
            sb.Append($"{fieldName}=");
            foreach (var item in list)
            {
                // Each value is URL-encoded on its own, so encoded commas inside a value stay
                // apart from the "," separators: ["a,b","c"] gives "a%2cb,c".
                if (i > 0) { sb.Append($",{HttpUtility.UrlEncode(item.ToString())}"); }
                else { sb.Append($"{HttpUtility.UrlEncode(item.ToString())}"); }
                ++i;
            }
        }
    }

    /// <summary>
    /// Builds the element dictionary.
    /// </summary>
    /// <param name="sb">The sb.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="dic">The dic.</param>
    public static void BuildElemDictionary<U, V>(ref StringBuilder sb, string fieldName, IDictionary<U, V> dic)
    {
        // Must build something with a sense, like "fieldName={[key1,value],[key2,value]}" when using the GET method to list profiles within a profile group.
        if (dic.Count > 0) {
            if (sb[sb.Length - 1] != '?') { sb.Append("&"); }
            // The dictionary is written as compact JSON and then encoded as a single value.
            var dicString = JObject.FromObject(dic).ToString(Formatting.None);
            sb.Append($"{fieldName}={HttpUtility.UrlEncode(dicString)}");
        }
    }

    /// <summary>
    /// Builds the element.
    /// </summary>
    /// <param name="sb">The sb.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="value">The value.</param>
    public static void BuildElem(ref StringBuilder sb, string fieldName, string value)
    {
        // Null and empty strings add nothing, so the parameter is left out rather than sent empty.
        if (!string.IsNullOrEmpty(value))
        {
            if (sb[sb.Length - 1] != '?') { sb.Append("&"); }
            sb.Append($"{fieldName}={HttpUtility.UrlEncode(value)}");
        }
    }

    /// <summary>
    /// Builds the nullable element.
    /// </summary>
    /// <param name="sb">The sb.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="value">The value.</param>
    public static void BuildNullableElem<T>(ref StringBuilder sb, string fieldName, T? value) where T : struct
    {
        if (value.HasValue)
        {
            if (sb[sb.Length - 1] != '?') { sb.Append("&"); }
            // Dates use the round-trip "o" format, keeping full precision and the kind marker.
            if (value.Value.GetType() == typeof(System.DateTime))
            {
                DateTime date = (DateTime)(object)value.Value;
                sb.Append($"{fieldName}={HttpUtility.UrlEncode(date.ToString("o"))}");
            }
            else if (value.Value is IConvertible)
            {
                var convert = (IConvertible)value.Value;
                // Invariant culture keeps numbers such as 1.5 from becoming "1,5" under other
                // cultures.
                sb.Append($"{fieldName}={HttpUtility.UrlEncode(convert.ToString(CultureInfo.InvariantCulture))}");
            }
            else
            {
                sb.Append($"{fieldName}={HttpUtility.UrlEncode(value.Value.ToString())}");
            }
        }
    }

    /// <summary>
    /// Builds the field object element.
    /// </summary>
    /// <param name="sb">The sb.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="value">The value.</param>
    public static void BuildFieldObjectElem<T>(ref StringBuilder sb, string fieldName, T value) where T : IFieldObject
    {
        if (value != null)
        {
            if (sb[sb.Length - 1] != '?') { sb.Append("&"); }
            var flatJson = value.ToJson(false).ToString(Formatting.None);
            sb.Append($"{fieldName}={HttpUtility.UrlEncode(flatJson)}");
        }
    }

    /// <summary>
    /// Builds the field object list.
    /// </summary>
    /// <param name="sb">The sb.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="list">The list.</param>
    public static void BuildFieldObjectList<T>(ref StringBuilder sb, string fieldName, ICollection<T> list) where T : IFieldObject
    {
        if (list.Count > 0)
        {
            // The brackets and commas stay unencoded; only each element's compact JSON is encoded.
            if (sb[sb.Length - 1] != '?') { sb.Append("&"); }
            sb.Append($"{fieldName}=[");
            var first = true;
            foreach (var item in list) {
                if (!first)
                    sb.Append(",");
                first = false;
                var flatJson = item.ToJson(false).ToString(Formatting.None);
                sb.Append($"{HttpUtility.UrlEncode(flatJson)}");
            }
            sb.Append("]");
        }
    }
}
