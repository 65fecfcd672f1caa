/*
 * Opens a streamed POST whose body is written by the caller while the request is in flight.
 * OpenAsync starts the send, then waits until either the client asks WriterContent for its body or
 * the request ends. In the first case it returns the network stream wrapped in NonClosingStream,
 * together with a callback. That callback releases WriterContent so the body ends, then reads the
 * response. SerializeToStreamAsync stays blocked until Complete is called, which keeps the request
 * open for as long as the caller writes.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Connection;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Services.Streams.HttpStreamWriters;

/// <summary>
/// Sends the streamed request with <see cref="HttpClient"/>: the request body is a content that
/// hands its network stream to the writer and stays open until the writer disposes it.
/// </summary>
public sealed class HttpStreamWriter : IHttpStreamWriter
{
    /// <summary>
    /// A single client is shared by every writer; the infinite timeout keeps a long upload from
    /// being cancelled at the default 100 seconds.
    /// </summary>
    private static readonly HttpClient Client = new(new SocketsHttpHandler()) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

    private readonly ILogger<HttpStreamWriter> _logger;

    public HttpStreamWriter(ILogger<HttpStreamWriter> logger)
    {
        _logger = logger;
    }

    /// <inheritdoc />
    public async Task<Stream> OpenAsync(IRestConnection rest, string uri)
    {
        var request = await rest.BuildHttpRequestAsync(uri, "POST", null).ConfigureAwait(false);
        var content = new WriterContent();
        request.Content = content;
        // The content reports no length, so the body is chunked; the header states it explicitly.
        request.Headers.TransferEncodingChunked = true;

        // ResponseHeadersRead makes the send complete when the headers arrive, without buffering a
        // response body.
        var sending = Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
        // Whichever finishes first decides the path: the body stream is handed out as soon as
        // SerializeToStreamAsync starts.
        var opened = await Task.WhenAny(content.BodyStream, sending).ConfigureAwait(false);
        if (opened == sending)
        {
            // The request ended before its body was asked for: the server refused it.
            using var response = await sending.ConfigureAwait(false);
            throw new HttpRequestException($"The stream to {uri} was refused ({(int)response.StatusCode})", null, response.StatusCode);
        }

        var body = await content.BodyStream.ConfigureAwait(false);
        return new RequestBodyStream(body, async () =>
        {
            // Completing the content lets SerializeToStreamAsync return, which ends the chunked
            // body so the response can arrive.
            content.Complete();
            try
            {
                // Errors while finishing are only logged at debug level, so ending the stream
                // never throws.
                using var response = await sending.ConfigureAwait(false);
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

    /// <summary>
    /// A request body written by someone else: it gives out the network stream, then waits until
    /// the writer is done.
    /// </summary>
    private sealed class WriterContent : HttpContent
    {
        /// <summary>
        /// Continuations run asynchronously so that TrySetResult does not run OpenAsync's
        /// continuation inline inside the handler's serialization call.
        /// </summary>
        private readonly TaskCompletionSource<Stream> _bodyStream = new(TaskCreationOptions.RunContinuationsAsynchronously);
        private readonly TaskCompletionSource _completed = new(TaskCreationOptions.RunContinuationsAsynchronously);

        public WriterContent()
        {
            Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
        }

        public Task<Stream> BodyStream => _bodyStream.Task;

        public void Complete() => _completed.TrySetResult();

        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            // The handler calls this once it is ready to send the body; the wrapped stream is
            // handed out, and the method then waits for Complete.
            _bodyStream.TrySetResult(new NonClosingStream(stream));
            await _completed.Task.ConfigureAwait(false);
        }

        protected override bool TryComputeLength(out long length)
        {
            // Returning false leaves Content-Length unset, which the chunked transfer needs.
            length = -1;
            return false;
        }
    }

    /// <summary>
    /// The network stream belongs to the request; the writer's dispose only flushes it.
    /// </summary>
    private sealed class NonClosingStream : Stream
    {
        /// <summary>
        /// The network stream stays owned by the request, which closes it after
        /// SerializeToStreamAsync returns.
        /// </summary>
        private readonly Stream _inner;

        public NonClosingStream(Stream inner) => _inner = inner;

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override void Flush() => _inner.Flush();
        public override Task FlushAsync(System.Threading.CancellationToken cancellationToken) => _inner.FlushAsync(cancellationToken);
        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => _inner.Write(buffer, offset, count);
        public override ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, System.Threading.CancellationToken cancellationToken = default) => _inner.WriteAsync(buffer, cancellationToken);
        /// <summary>
        /// Disposing only flushes, so the caller's dispose pushes pending bytes without closing the
        /// stream under the request.
        /// </summary>
        public override ValueTask DisposeAsync() => new(_inner.FlushAsync());
        protected override void Dispose(bool disposing) { if (disposing) _inner.Flush(); }
    }
}
