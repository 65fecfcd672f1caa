/*
 * Writes binary values and length-prefixed UTF-8 strings to a wrapped stream in the layout
 * AsyncStreamReader reads back. Ints, longs and doubles are split lowest byte first into a shared
 * 16-byte buffer before one stream write, so each returned task must finish before the next write
 * on the same instance starts. Every overload passes the cancellation token on only when one is
 * given. Dispose drops the stream reference without closing the stream.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public class AsyncStreamWriter : IDisposable
    {
        public Stream Stream { get; private set; }

        private byte[] _buffer;

        public AsyncStreamWriter(Stream stream)
        {
            Stream = stream;
            _buffer = new byte[16];
        }

        public void Dispose()
        {
            Stream = null;
        }

        public Task WriteAsync(byte value, CancellationToken? cancellationToken = null)
        {
            _buffer[0] = value;
            if (cancellationToken != null)
            {
                return Stream.WriteAsync(_buffer, 0, 1, cancellationToken.Value);
            }
            else
                return Stream.WriteAsync(_buffer, 0, 1);
        }

        /// <summary>
        /// With reverse set, the int goes out highest byte first: 0x01020304 is written as bytes 01
        /// 02 03 04 instead of 04 03 02 01.
        /// </summary>
        public Task WriteAsync(int value, bool reverse, CancellationToken? cancellationToken = null)
        {
            if (reverse)
            {
                var newValue = ReverseBytes(value);
                return WriteAsync(newValue, cancellationToken);
            }
            else
                return WriteAsync(value, cancellationToken);
        }

        public Task WriteAsync(int value, CancellationToken? cancellationToken = null)
        {
            // Explicit shifts give lowest-byte-first output whatever the machine's byte order.
            _buffer[0] = (byte)value;
            _buffer[1] = (byte)(value >> 8);
            _buffer[2] = (byte)(value >> 16);
            _buffer[3] = (byte)(value >> 24);
            if (cancellationToken != null)
            {
                return Stream.WriteAsync(_buffer, 0, 4, cancellationToken.Value);
            }
            else
                return Stream.WriteAsync(_buffer, 0, 4);
        }

        public Task WriteAsync(long value, CancellationToken? cancellationToken = null)
        {
            _buffer[0] = (byte)value;
            _buffer[1] = (byte)(value >> 8);
            _buffer[2] = (byte)(value >> 16);
            _buffer[3] = (byte)(value >> 24);
            _buffer[4] = (byte)(value >> 32);
            _buffer[5] = (byte)(value >> 40);
            _buffer[6] = (byte)(value >> 48);
            _buffer[7] = (byte)(value >> 56);
            if (cancellationToken != null)
            {
                return Stream.WriteAsync(_buffer, 0, 8, cancellationToken.Value);
            }
            else
                return Stream.WriteAsync(_buffer, 0, 8);
        }

        public Task WriteAsync(ulong value, CancellationToken? cancellationToken = null)
        {
            // The cast keeps all 64 bits, so values above long.MaxValue are written with the same
            // bytes as their ulong form.
            return WriteAsync((long)value, cancellationToken);
        }

        public Task WriteAsync(Guid value, CancellationToken? cancellationToken = null)
        {
            if (cancellationToken != null)
            {
                // ToByteArray gives the 16 bytes that new Guid(byte[]) in AsyncStreamReader turns
                // back into the same Guid.
                return Stream.WriteAsync(value.ToByteArray(), 0, 16, cancellationToken.Value);
            }
            else
                return Stream.WriteAsync(value.ToByteArray(), 0, 16);
        }

        public async Task WriteAsync(string value, CancellationToken? cancellationToken = null)
        {
            // The prefix is the UTF-8 byte count, not the character count, so "é" is written as
            // length 2 followed by two bytes. A null string makes GetBytes throw
            // ArgumentNullException before anything is written.
            var buffer = Encoding.UTF8.GetBytes(value);

            await WriteAsync(buffer.Length, cancellationToken);

            if (cancellationToken != null)
            {
                await Stream.WriteAsync(buffer, 0, buffer.Length, cancellationToken.Value);
            }
            else
                await Stream.WriteAsync(buffer, 0, buffer.Length);
        }

        public async Task WriteAsync(string value, bool reverse, CancellationToken? cancellationToken = null)
        {
            var buffer = Encoding.UTF8.GetBytes(value);

            // Only the length prefix depends on reverse; the UTF-8 bytes are written as they are.
            await WriteAsync(buffer.Length, reverse, cancellationToken);

            if (cancellationToken != null)
            {
                await Stream.WriteAsync(buffer, 0, buffer.Length, cancellationToken.Value);
            }
            else
                await Stream.WriteAsync(buffer, 0, buffer.Length);
        }

        public Task WriteAsync(byte[] data, int offset, int len, CancellationToken? cancellationToken = null)
        {
            if (cancellationToken != null)
            {
                return Stream.WriteAsync(data, offset, len, cancellationToken.Value);
            }
            else
                return Stream.WriteAsync(data, offset, len);
        }

        public Task WriteAsync(bool value, CancellationToken? cancellationToken = null)
        {
            // A bool takes four bytes, the int 1 or 0, not one byte.
            return WriteAsync(value ? 1 : 0, cancellationToken);
        }

        public Task WriteAsync(double doubleValue, CancellationToken? cancellationToken = null)
        {
            // The double's IEEE 754 bit pattern is written lowest byte first, the same way as a
            // long.
            ulong value = (ulong)BitConverter.DoubleToInt64Bits(doubleValue);
            _buffer[0] = (byte)value;
            _buffer[1] = (byte)(value >> 8);
            _buffer[2] = (byte)(value >> 16);
            _buffer[3] = (byte)(value >> 24);
            _buffer[4] = (byte)(value >> 32);
            _buffer[5] = (byte)(value >> 40);
            _buffer[6] = (byte)(value >> 48);
            _buffer[7] = (byte)(value >> 56);

            if (cancellationToken != null)
            {
                return Stream.WriteAsync(_buffer, 0, 8, cancellationToken.Value);
            }
            else
                return Stream.WriteAsync(_buffer, 0, 8);
        }

        /// <summary>
        /// Swaps the four bytes. In the last term the int is widened to long before it is masked
        /// with the unsigned constant, so the top byte shifts down as 0 to 255 with no sign
        /// extension: 0x80000000 becomes 0x00000080.
        /// </summary>
        private int ReverseBytes(int val)
        {
            return ((val & 0x000000ff) << 24) |
                    ((val & 0x0000ff00) << 8) |
                    ((val & 0x00ff0000) >> 8) |
                   (int)((val & 0xff000000) >> 24);
        }
    }
}
