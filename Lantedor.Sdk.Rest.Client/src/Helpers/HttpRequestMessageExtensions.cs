/*
 * Reads a request header by name, giving its first value or an empty string when it is missing.
 */
using System;
using System.Net.Http;

namespace Lantedor.Sdk.Rest.Client.Helpers
{

    public static class HttpRequestMessageExtensions
    {
        public static string GetHeader(this HttpRequestMessage request, string headerName)
        {
            var headerData = String.Empty;
            if (request.Headers.TryGetValues(headerName, out var headerValues))
            {
                if (headerValues != null)
                {
                    // With several values only the first is returned.
                    headerData += System.Linq.Enumerable.First(headerValues);
                }
            }
            return headerData;
        }
    }

}
