/*
 * Gets the HTTP status code from a WebResponse that is either a framework HttpWebResponse or an
 * IHttpWebResponse. Any other response is reported as 500 InternalServerError.
 */
using System.Net;
using Lantedor.Sdk.Rest.Client.Connection;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public static class HttpExtensions
    {
        public static HttpStatusCode ExtractHttpStatusCode(this WebResponse webResponse)
        {
            if (webResponse is HttpWebResponse httpWebResponse)
            {
                return httpWebResponse.StatusCode;
            }
            if (webResponse is IHttpWebResponse iHttpWebResponse)
            {
                return iHttpWebResponse.StatusCode;
            }
            return HttpStatusCode.InternalServerError;
        }
    }
}
