/*
 * Static helpers that read culture and localized-string data through the client's REST layer. The
 * two culture methods turn a response into CultureInfo objects and throw when the status is not
 * OK. GetResourceAsync looks up a string by resource id and culture in a process-wide two-level
 * cache and falls back to the server, caching non-empty answers and otherwise returning the
 * caller's default. AddStringToDictionnary writes to the same cache under the same lock.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System.Net;
namespace Lantedor.Sdk.Rest.Client.Client.Operations
{
    public static class ResourceTask
    {
        /// <summary>
        /// Reads the Language field of the server administration resource and builds one
        /// CultureInfo from it. The CultureInfo constructor throws for a name it does not
        /// recognize.
        /// </summary>
        public static async Task<System.Globalization.CultureInfo> GetInstallationCulturesAsync(ISecurityCenterClient client)
        {
            var response = await client.Rest.ExecuteRequestAsync("/v2/serveradmin?Fields=Language").ConfigureAwait(false);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                string sz = response.GetFieldFromResponse<string>("Language");
                return new System.Globalization.CultureInfo(sz);
            }
            throw new Exception("Failed to get installation cultures");
        }

        public static async Task<List<System.Globalization.CultureInfo>> GetSupportedCulturesAsync(ISecurityCenterClient client, CancellationToken? cancellation = null)
        {
            var response = await client.Rest.ExecuteRequestAsync($"/v2/help/enumerations/supportedcultures", cancelToken: cancellation).ConfigureAwait(false);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                List<System.Globalization.CultureInfo> result = new List<System.Globalization.CultureInfo>();
                // The response is an array of culture names, each converted to a CultureInfo in
                // order.
                var cultureIds = response.GetArray();
                foreach (var id in cultureIds)
                {
                    result.Add(new System.Globalization.CultureInfo(id.ToObject<string>()));
                }
                return result;
            }
            throw new Exception("Failed to retreive supported cultures");
        }

        /// <summary>
        /// Keyed by resource id, then by culture string. The empty culture is a key of its own,
        /// separate from every named culture, and every access happens under lock(ResourceDict).
        /// </summary>
        static readonly Dictionary<int, Dictionary<string, string>> ResourceDict = new Dictionary<int, Dictionary<string, string>>();
        public static async Task<string> GetResourceAsync(ISecurityCenterClient client, int resourceId, string defaultIfNotFound, string culture = "", CancellationToken? cancellation = null)
        {
            // This read takes the same lock as the writes below; a null culture skips both the
            // cache and the server and returns the default.
            if (culture != null)
            {
                lock (ResourceDict)
                {
                    if (ResourceDict.TryGetValue(resourceId, out var entryData) && entryData.TryGetValue(culture, out string value))
                    {
                        return value;
                    }
                }
            }

            // The server is contacted only when a client with a REST layer is given.
            if (culture != null && client != null && client.Rest != null)
            {
                string stringValue = defaultIfNotFound;
                try
                {
                    var request = $"/v2/help/enumerations/Resources?id={resourceId}";
                    // Example: id 42 with culture "fr-FR" requests ?id=42&culture=fr-FR and caches
                    // the answer under "fr-FR". With the default empty culture the parameter is
                    // left out, and the answer is cached under the empty key.
                    if (!string.IsNullOrEmpty(culture))
                    {
                        request += $"&culture={culture}";
                    }
                    var response = await client.Rest.ExecuteRequestAsync(request, cancelToken: cancellation).ConfigureAwait(false);

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        string stringResponse = response.GetFieldFromResponse<string>(Constants.Value);
                        // An empty or missing value is not cached, so the default is returned and
                        // the next call asks the server again.
                        if (!string.IsNullOrEmpty(stringResponse))
                        {
                            stringValue = stringResponse;
                            lock (ResourceDict)
                            {
                                if (!ResourceDict.ContainsKey(resourceId))
                                {
                                    ResourceDict.Add(resourceId, new Dictionary<string, string>());
                                }
                                if (ResourceDict[resourceId] != null)
                                {
                                    ResourceDict[resourceId][culture] = stringResponse;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
                // Any exception, cancellation included, is swallowed above, which leaves the
                // default as the result.
                return stringValue;
            }
            return defaultIfNotFound;
        }
        /// <summary>
        /// Seeds the cache so that a later GetResourceAsync call with the same id and culture
        /// returns this string without a request. An existing entry is overwritten.
        /// </summary>
        public static void AddStringToDictionnary(int resourceId, string stringResponse, string culture = "")
        {
            lock (ResourceDict)
            {
                if (!ResourceDict.ContainsKey(resourceId))
                {
                    ResourceDict.Add(resourceId, new Dictionary<string, string>());
                }
                if (ResourceDict[resourceId] != null)
                {
                    ResourceDict[resourceId][culture] = stringResponse;
                }
            }
        }
    }
}
