/*
 * Reads fixed-size values from a stream asynchronously. Each typed read asks ReadStreamAsync for
 * an exact byte count into a shared buffer, then converts those bytes. If the stream ends before
 * the count is reached, ReadStreamAsync returns false, and the typed reads turn that into null.
 * Every typed read writes into the same buffer, so one read has to finish before the next one
 * starts.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Media.Gateway.Client.Helpers
{
    public class AsyncStreamReader : IDisposable
    {
        public Stream Stream { get; private set; }
        /// <summary>
        /// Sized for the largest read, a 16-byte Guid; the 1-, 4- and 8-byte reads use only the
        /// first bytes.
        /// </summary>
        private byte[] _streamBuffer = new byte[16];

        public AsyncStreamReader(Stream stream)
        {
            Stream = stream;
        }

        public void Dispose()
        {
            Stream = null;
        }

        public async Task<byte?> ReadByteAsync(CancellationToken? cancellationToken = null)
        {
            if (await ReadStreamAsync(Stream, _streamBuffer, 1, cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: false))
            {
                return _streamBuffer[0];
            }
            return null;
        }

        public async Task<int?> ReadIntAsync(CancellationToken? cancellationToken = null)
        {
            if (await ReadStreamAsync(Stream, _streamBuffer, 4, cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: false))
            {
                // BitConverter uses the machine's byte order, so the four bytes are not reordered
                // here.
                return BitConverter.ToInt32(_streamBuffer, 0);
            }
            return null;
        }

        public async Task<DateTime?> ReadDateTimeAsync(CancellationToken? cancellationToken = null)
        {
            if (await ReadStreamAsync(Stream, _streamBuffer, 8, cancellationToken).ConfigureAwait(false))
            {
                var ticks = BitConverter.ToInt64(_streamBuffer, 0);
                // The 8 bytes are taken as a tick count and marked UTC; a count outside the
                // DateTime range makes this constructor throw.
                return new DateTime(ticks, DateTimeKind.Utc);
            }
            return null;
        }

        public async Task<Guid?> ReadGuidAsync(CancellationToken? cancellationToken = null)
        {
            if (await ReadStreamAsync(Stream, _streamBuffer, 16, cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: false))
            {
                return new Guid(_streamBuffer);
            }
            return null;
        }

        /// <summary>
        /// Runs the same loop on the caller's buffer, which must hold at least count bytes.
        /// </summary>
        public Task<bool> ReadStreamAsync(byte[] buffer, int count, CancellationToken? cancellationToken)
        {
            return ReadStreamAsync(Stream, buffer, count, cancellationToken);
        }

        private async Task<bool> ReadStreamAsync(Stream stream, byte[] buffer, int count, CancellationToken? cancellationToken)
        {
            int bytesReceived = 0;

            while (bytesReceived < count)
            {
                int byteread;

                if (cancellationToken.HasValue)
                {
                    byteread = await stream
                        .ReadAsync(buffer, bytesReceived, count - bytesReceived, cancellationToken.Value)
                        .ConfigureAwait(continueOnCapturedContext: false);
                }
                else
                {
                    byteread = await stream
                        .ReadAsync(buffer, bytesReceived, count - bytesReceived)
                        .ConfigureAwait(continueOnCapturedContext: false);
                }

                // A zero-byte read means the stream has ended and the bytes already received are
                // dropped: an int read with only 3 bytes left returns null.
                if (byteread == 0)
                {
                    // No more data to read -> Stop when stream is empty
                    return false;
                }

                bytesReceived += byteread;
            }

            return true;
        }
    }
}
