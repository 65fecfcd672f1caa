/*
 * Wraps a writable stream as a write-only, non-seekable stream that flushes after every write. On
 * the first Dispose or DisposeAsync it disposes the inner stream and then awaits the onClosed
 * callback. The _closed flag, claimed atomically, makes that close happen once, even when both
 * dispose paths run or several threads race; after it, CanWrite reports false.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Mobile.General.Services.Streams;

/// <summary>
/// The body of a request being sent: writes go straight to the request, each one flushed so it
/// leaves at once. Disposing it ends the body and runs the end of the request.
/// </summary>
internal sealed class RequestBodyStream : Stream
{
    private readonly Stream _inner;
    private readonly Func<Task> _onClosed;
    /// <summary>
    /// 0 while open, 1 once closing has been claimed; it is an int so that Interlocked.Exchange can
    /// be used on it.
    /// </summary>
    private int _closed;

    public RequestBodyStream(Stream inner, Func<Task> onClosed)
    {
        _inner = inner;
        _onClosed = onClosed;
    }

    public override bool CanRead => false;

    public override bool CanSeek => false;

    public override bool CanWrite => _closed == 0;

    public override long Length => throw new NotSupportedException();

    public override long Position
    {
        get => throw new NotSupportedException();
        set => throw new NotSupportedException();
    }

    public override void Flush() => _inner.Flush();

    public override Task FlushAsync(CancellationToken cancellationToken) => _inner.FlushAsync(cancellationToken);

    public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();

    public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

    public override void SetLength(long value) => throw new NotSupportedException();

    public override void Write(byte[] buffer, int offset, int count)
    {
        _inner.Write(buffer, offset, count);
        _inner.Flush();
    }

    public override async Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
    {
        // The array overload goes to the inner stream's memory overload, and both async writes
        // flush afterwards like the synchronous Write.
        await _inner.WriteAsync(buffer.AsMemory(offset, count), cancellationToken).ConfigureAwait(false);
        await _inner.FlushAsync(cancellationToken).ConfigureAwait(false);
    }

    public override async ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken = default)
    {
        await _inner.WriteAsync(buffer, cancellationToken).ConfigureAwait(false);
        await _inner.FlushAsync(cancellationToken).ConfigureAwait(false);
    }

    public override async ValueTask DisposeAsync()
    {
        // Exchange returns the old value, so only the first caller sees 0 and closes; later calls
        // only suppress finalization.
        if (Interlocked.Exchange(ref _closed, 1) == 0)
        {
            await CloseInnerAsync().ConfigureAwait(false);
        }

        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        // disposing is false when called from a finalizer, and then the inner stream and callback
        // are left alone.
        if (disposing && Interlocked.Exchange(ref _closed, 1) == 0)
        {
            // Blocks on the same asynchronous close, so Dispose returns only after onClosed has
            // finished.
            CloseInnerAsync().GetAwaiter().GetResult();
        }

        base.Dispose(disposing);
    }

    private async Task CloseInnerAsync()
    {
        try
        {
            await _inner.DisposeAsync().ConfigureAwait(false);
        }
        finally
        {
            // In finally, so onClosed runs even when disposing the inner stream throws; that
            // exception still propagates after the callback.
            await _onClosed().ConfigureAwait(false);
        }
    }
}
