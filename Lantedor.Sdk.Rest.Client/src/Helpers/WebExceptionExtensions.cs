/*
 * Turns a WebException into a RestResponseException that keeps the original exception and wraps a
 * RestResponse built from the HTTP response if there is one, else from the exception status.
 */
using System.Net;
using Lantedor.Sdk.Rest.Client.Connection;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    internal static class WebExceptionExtensions
    {
        internal static RestResponseException ToRestResponseException(this WebException ex)
        {
            if (ex.Response is HttpWebResponse webResponse)
            {
                return new RestResponseException(new RestResponse(webResponse), ex);
            }

            // With no HTTP response, only the WebExceptionStatus is available to describe the
            // failure.
            return new RestResponseException(new RestResponse(ex.Status), ex);
        }
    }
}
