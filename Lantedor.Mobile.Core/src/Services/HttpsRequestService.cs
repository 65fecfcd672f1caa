/*
 * Performs one GET per call on a new HttpClient, over the platform's handler when a factory was
 * injected and returns one, else over a default HttpClientHandler.
 */
using Lantedor.Mobile.Core.Network;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// <see cref="IHttpsRequestService"/> over the platform's HTTP handler when the platform gives one.
    /// </summary>
    public sealed class HttpsRequestService : IHttpsRequestService
    {
        private readonly INativeHttpHandlerFactory _nativeHttpHandlerFactory;

        public HttpsRequestService(INativeHttpHandlerFactory nativeHttpHandlerFactory = null)
        {
            _nativeHttpHandlerFactory = nativeHttpHandlerFactory;
        }

        /// <inheritdoc />
        public async Task<HttpResponseMessage> GetAsync(string url, CancellationToken cancellationToken)
        {
            var handler = _nativeHttpHandlerFactory?.CreateHttpMessageHandler() ?? new HttpClientHandler();
            // Disposing the client at the end of the call also disposes its handler; the returned
            // response stays open for the caller.
            using var httpClient = new HttpClient(handler);
            return await httpClient.GetAsync(url, cancellationToken).ConfigureAwait(false);
        }
    }
}
