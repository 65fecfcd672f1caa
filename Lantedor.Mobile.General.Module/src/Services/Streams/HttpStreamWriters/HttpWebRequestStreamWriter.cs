/*
 * Opens a streamed POST with HttpWebRequest and returns its request stream, together with a
 * callback that reads the response once writing ends. The request is set up to send each write at
 * once and to stay open as long as needed.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Connection;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Services.Streams.HttpStreamWriters;

/// <summary>
/// Sends the streamed request with <see cref="HttpWebRequest"/>: chunked, never timing out, with no
/// buffering, so each write leaves at once.
/// </summary>
public sealed class HttpWebRequestStreamWriter : IHttpStreamWriter
{
    private readonly ILogger<HttpWebRequestStreamWriter> _logger;

    public HttpWebRequestStreamWriter(ILogger<HttpWebRequestStreamWriter> logger)
    {
        _logger = logger;
    }

    /// <inheritdoc />
    public async Task<Stream> OpenAsync(IRestConnection rest, string uri)
    {
        var request = await rest.BuildRequestAsync(uri, "POST", null).ConfigureAwait(false);
        // -1 means no timeout, so a long-lived upload is not cut off.
        request.Timeout = -1;
        // Without write buffering, writes go out on the network instead of being held in memory.
        request.AllowWriteStreamBuffering = false;
        request.AllowReadStreamBuffering = false;
        request.ContentType = "application/octet-stream";
        // Chunked sending is needed because the body length is unknown when the request starts.
        request.SendChunked = true;

        var body = await request.GetRequestStreamAsync().ConfigureAwait(false);
        return new RequestBodyStream(body, async () =>
        {
            try
            {
                // A non-OK status is logged as a warning, and any failure is logged at debug
                // level, so ending the stream never throws.
                using var response = (HttpWebResponse)await request.GetResponseAsync().ConfigureAwait(false);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    _logger.LogWarning("The stream to {Uri} ended with {StatusCode}", uri, response.StatusCode);
                }
            }
            catch (Exception exception)
            {
                _logger.LogDebug(exception, "The stream to {Uri} ended", uri);
            }
        });
    }
}
