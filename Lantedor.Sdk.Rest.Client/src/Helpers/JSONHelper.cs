/*
 * JSON helpers: TryParse overloads that turn any parse exception into false with a null result,
 * and ToJson, which builds a JArray from a list of field objects.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    internal static class JSONHelper
    {
        /// <summary>
        /// Any exception from parsing gives false rather than propagating.
        /// </summary>
        public static bool TryParse(string body, out JArray outReturn)
        {
            try
            {
                outReturn = JArray.Parse(body);
                return true;
            }
            catch (Exception)
            {
                outReturn = null;
                return false;
            }
        }

        public static bool TryParse(string body, out JObject outReturn)
        {
            try
            {
                outReturn = JObject.Parse(body);
                return true;
            }
            catch (Exception)
            {
                outReturn = null;
                return false;
            }
        }

        public static JContainer ToJson<T>(this System.Collections.Generic.List<T> source) where T : IFieldObject
        {
            var result = new System.Collections.Generic.List<JObject>();
            // Each item is written with ToJson(false); an empty list yields an empty array.
            source.ForEach(x => result.Add(x.ToJson(false)));
            return JArray.FromObject(result);
        }
    }
}
