using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Media.Gateway.Client.Helpers
{
    public static class Extensions
    {
        /// <summary>
        /// Enable cancellation for the GetResponse. Although definning a CancellationToken in this class, 
        /// it is not really usable to cancel an existing request, since it really calls GetResponse at
        /// time of calling this method. Therefore, any pending GetResponse would have to be hijack if 
        /// there is a need to cancel the call. 
        /// </summary>
        /// <param name="request"></param>
        /// <param name="ct"></param>
        /// <returns>WebResponse</returns>
        public static async Task<HttpWebResponse> GetResponseAsync(this HttpWebRequest request, CancellationToken ct)
        {
            // Linked to ct, so this token is cancelled exactly when ct is; Abort is therefore
            // registered on both.
            using (var timeoutTokenSource = CancellationTokenSource.CreateLinkedTokenSource(ct))
            {
                CancellationToken timeoutToken = timeoutTokenSource.Token;

                // Aborting the request makes the pending GetResponseAsync fail with a
                // WebException, which is how cancellation reaches it.
                using (var timeoutRegistration = timeoutToken.Register(request.Abort, useSynchronizationContext: false))
                using (var userTokenRegistration = ct.Register(request.Abort, useSynchronizationContext: false))
                {
                    try
                    {
                        var response = await request.GetResponseAsync();
                        return (HttpWebResponse)response;
                    }
                    catch (WebException)
                    {
                        // Checked before ct, but a caller cancellation is excluded here, since the
                        // linked token is cancelled with it.
                        if (timeoutToken.IsCancellationRequested && !ct.IsCancellationRequested)
                        {
                            WebException newResponse = new WebException("Timeout", WebExceptionStatus.Timeout);
                            throw newResponse;
                        }

                        if (ct.IsCancellationRequested)
                        {
                            WebException newResponse = new WebException("Canceled", WebExceptionStatus.RequestCanceled);
                            throw newResponse;
                        }

                        // Any other WebException is rethrown unchanged, keeping its status and
                        // response.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Verifies if the web exception status is connection related. Connection related exceptions
        /// are exceptions that should trigger a reconnection attempt.
        /// </summary>
        /// <param name="status">The <see cref="WebExceptionStatus"/> to check.</param>
        /// <returns>True if the <paramref name="status"/> is connection related, otherwise false.</returns>
        public static bool IsConnectionRelated(this WebExceptionStatus status)
        {
            // These statuses are treated as reasons to reconnect; everything else, including
            // RequestCanceled, is not.
            return status == WebExceptionStatus.ConnectFailure ||
                   status == WebExceptionStatus.ConnectionClosed ||
                   status == WebExceptionStatus.ReceiveFailure ||
                   status == WebExceptionStatus.Timeout;
        }

        /// <summary>
        /// Extracts HTTP code from the response.
        /// </summary>
        /// <remarks>
        /// Intended to be used with the <see cref="WebResponse"/> returned by the <see cref="WebException"/>.
        /// </remarks>
        public static HttpStatusCode ExtractHttpStatusCode(this WebResponse webResponse)
        {
            // If the response is an http web response
            if (webResponse is HttpWebResponse response)
            {
                // Non-HTTP responses fall through to 500 so callers always get some status code.
                return response.StatusCode;
            }

            // This should not happen, but alas
            return HttpStatusCode.InternalServerError;
        }
    }
}
