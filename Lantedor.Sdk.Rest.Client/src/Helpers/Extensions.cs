/*
 * Helpers for the web layer. GetResponseAsync makes an HttpWebRequest awaitable, aborts it when a
 * token cancels and says why it failed. Another helper lists which WebExceptionStatus values count
 * as connection trouble, and a third spots a 403 whose JSON body has a LogonResult of
 * InsufficientSecurityLevel.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Connection;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public static class Extensions
    {
        public static async Task<HttpWebResponse> GetResponseAsync(this HttpWebRequest request, CancellationToken ct)
        {
            // The linked source cancels whenever ct does, so its token is a second trigger for
            // Abort; it is disposed after both registrations are released.
            using (var timeoutTokenSource = CancellationTokenSource.CreateLinkedTokenSource(ct))
            {
                var timeoutToken = timeoutTokenSource.Token;
                // Abort makes the pending GetResponseAsync fail with a WebException, which the
                // catch below maps to a status.
                var timeoutRegistration = timeoutToken.Register(request.Abort, false);
                var userTokenRegistration = ct.Register(request.Abort, false);
                try
                {
                    var response = await request.GetResponseAsync();
                    return (HttpWebResponse)response;
                }
                catch (WebException)
                {
                    // The caller's token is checked first, so a cancellation reports
                    // RequestCanceled even though the linked token is cancelled too.
                    if (ct.IsCancellationRequested)
                    {
                        throw new WebException("Canceled", WebExceptionStatus.RequestCanceled);
                    }
                    if (timeoutToken.IsCancellationRequested)
                    {
                        throw new WebException("Timeout", WebExceptionStatus.Timeout);
                    }
                    throw;
                }
                finally
                {
                    // Registrations are released in every outcome so Abort is not called on this
                    // request after it returns.
                    userTokenRegistration.Dispose();
                    timeoutRegistration.Dispose();
                }
            }
        }

        public static bool IsConnectionRelated(this WebExceptionStatus status)
        {
            switch (status)
            {
                case WebExceptionStatus.ReceiveFailure:
                case WebExceptionStatus.ConnectFailure:
                case WebExceptionStatus.ConnectionClosed:
                    return true;
            }
            // Timeout counts alongside the three socket-level statuses; every other status gives
            // false.
            return status == WebExceptionStatus.Timeout;
        }

        public static bool IsSecurityLevelRestricted(this RestResponse response)
        {
            // Only a 403 with a non-empty body is examined, and that body must parse as a JSON
            // object or JObject.Parse throws.
            if (response.StatusCode == HttpStatusCode.Forbidden)
            {
                if (!string.IsNullOrEmpty(response.Body))
                {
                    var json = JObject.Parse(response.Body);
                    var logonResult = NewtonsoftExtensions.SelectStringToken(json, "LogonResult");
                    return logonResult == "InsufficientSecurityLevel";
                }
            }
            return false;
        }
    }
}
