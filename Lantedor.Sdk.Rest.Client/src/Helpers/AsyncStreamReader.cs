/*
 * Reads fixed-size binary values and length-prefixed UTF-8 strings from a wrapped stream,
 * returning null when the stream ends before a value is complete. Every read goes through the
 * private ReadStreamAsync, which loops until the requested count has arrived. Fixed-size values
 * pass through one shared scratch buffer, so reads on one instance must not overlap. Dispose only
 * drops the reference and leaves the stream open.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public class AsyncStreamReader : IDisposable
    {
        public Stream Stream { get; private set; }
        public AsyncStreamReader(Stream stream)
        {
            Stream = stream;
        }

        /// <summary>
        /// Sixteen bytes fits the largest fixed-size value, a Guid.
        /// </summary>
        private byte[] _streamBuffer = new byte[16];

        public void Dispose()
        {
            Stream = null;
        }

        public async Task<byte?> ReadByteAsync(CancellationToken? cancellationToken = null)
        {
            if (await ReadStreamAsync(Stream, _streamBuffer, 1, cancellationToken).ConfigureAwait(false))
            {
                return _streamBuffer[0];
            }
            return null;
        }

        public async Task<int?> ReadIntAsync(CancellationToken? cancellationToken = null)
        {
            if (await ReadStreamAsync(Stream, _streamBuffer, 4, cancellationToken).ConfigureAwait(false))
            {
                // BitConverter uses the machine's byte order, which matches the lowest-byte-first
                // layout of AsyncStreamWriter on little-endian machines.
                return BitConverter.ToInt32(_streamBuffer, 0);
            }
            return null;
        }

        public async Task<DateTime?> ReadDateTimeAsync(CancellationToken? cancellationToken = null)
        {
            if (await ReadStreamAsync(Stream, _streamBuffer, 8, cancellationToken).ConfigureAwait(false))
            {
                // The eight bytes are DateTime ticks, always treated as UTC.
                var ticks = BitConverter.ToInt64(_streamBuffer, 0);
                return new DateTime(ticks, DateTimeKind.Utc);
            }
            return null;
        }

        public async Task<Guid?> ReadGuidAsync(CancellationToken? cancellationToken = null)
        {
            if (await ReadStreamAsync(Stream, _streamBuffer, 16, cancellationToken).ConfigureAwait(false))
            {
                return new Guid(_streamBuffer);
            }

            return null;
        }

        public async Task<string> ReadStringAsync(CancellationToken? cancellationToken = null)
        {
            int? size = await ReadIntAsync(cancellationToken);
            // A negative length is handled like end of stream and yields null, while a zero length
            // yields an empty string.
            if (size == null || size.Value < 0)
            {
                return null;
            }

            using (var content = new MemoryStream())
            {
                // Data is read in chunks of at most 81920 bytes: a length of 100000 takes one
                // 81920-byte read, then one of 18080.
                var chunk = new byte[Math.Min(size.Value, 81920)];
                var remaining = size.Value;
                while (remaining > 0)
                {
                    var count = Math.Min(remaining, chunk.Length);
                    if (!await ReadStreamAsync(Stream, chunk, count, cancellationToken).ConfigureAwait(false))
                    {
                        return null;
                    }
                    content.Write(chunk, 0, count);
                    remaining -= count;
                }
                // GetBuffer can be longer than the data written, so only the first Length bytes
                // are decoded.
                return Encoding.UTF8.GetString(content.GetBuffer(), 0, (int)content.Length);
            }
        }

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
                if (cancellationToken != null)
                {
                    byteread = await stream.ReadAsync(buffer, bytesReceived, count - bytesReceived, cancellationToken.Value).ConfigureAwait(false);
                }
                else
                {
                    byteread = await stream.ReadAsync(buffer, bytesReceived, count - bytesReceived).ConfigureAwait(false);
                }
                // A zero-byte read means end of stream: the call reports failure, and bytes
                // already read stay in the buffer.
                if (byteread == 0)
                {
                    return false;
                }
                bytesReceived += byteread;
            }
            return true;
        }
    }
}
