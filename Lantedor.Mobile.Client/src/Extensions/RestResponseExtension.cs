/*
 * Treats a response as successful only when it is non-null and its status code is between 200 and
 * 299 inclusive.
 */
using System.Net;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Client.Extensions
{
    public static class RestResponseExtension
    {
        public static bool IsSuccessStatusCode(this IRestResponse response) => response != null && (int)response.StatusCode >= (int)HttpStatusCode.OK && (int)response.StatusCode <= 299;
    }
}
