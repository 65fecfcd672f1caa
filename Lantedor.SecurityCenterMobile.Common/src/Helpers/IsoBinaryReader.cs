using Lantedor.Media.Gateway.Client.Common;
using Stream = System.IO.Stream;

namespace Lantedor.SecurityCenterMobile.Common.Helpers;

/// <summary>
/// Provides some extension for the binary reader.
/// </summary>
public sealed class IsoBinaryReader : BinaryReader
{
    /// <summary>
    /// Gets the remaining number of bytes that can be read between the current position of the stream and the end of the data block.
    /// </summary>
    public long RemainingByteCount => BaseStream.Length - BaseStream.Position;

    /// <summary>
    /// Initializes a new instance of the <see cref="IsoBinaryReader"/> class based on the specified stream and with UTF-8 encoding.
    /// </summary>
    /// <param name="input">The input stream</param>
    public IsoBinaryReader(Stream input) :base(input)
    {
    }

    /// <summary>
    /// Reads in a 16-bit signed integer from the current stream and advances the current position of the stream by two bytes.
    /// </summary>
    /// <returns>A 16-bit signed integer read from the current stream</returns>
    public override short ReadInt16()
    {
        // The base reader decodes little-endian; swapping the bytes gives big-endian values.
        return Endian.Switch(base.ReadInt16());
    }

    /// <summary>
    /// Reads in a 32-bit integer from the current stream and advances the current position of the stream by four bytes.
    /// </summary>
    /// <returns>A 32-bit integer read from the current stream</returns>
    public override int ReadInt32()
    {
        return Endian.Switch(base.ReadInt32());
    }

    /// <summary>
    /// Reads an 64-bit signed integer from the current stream and advances the current position of the stream by eight bytes.
    /// </summary>
    /// <returns>A 64-bit signed integer read from the current stream.</returns>
    public override long ReadInt64()
    {
        return Endian.Switch(base.ReadInt64());
    }

    /// <summary>
    /// Reads an unsigned 16-bit integer from the current stream and advances the position of the stream by two bytes.
    /// </summary>
    /// <returns>A 16-bit unsigned integer read from the current stream.</returns>
    public override ushort ReadUInt16()
    {
        return Endian.Switch(base.ReadUInt16());
    }

    /// <summary>
    /// Reads a 32-bit unsigned integer from the current stream and advances the current position of the stream by four bytes.
    /// </summary>
    /// <returns>A 32-bit unsigned integer read from this stream.</returns>
    public override uint ReadUInt32()
    {
        return Endian.Switch(base.ReadUInt32());
    }

    /// <summary>
    /// Reads a 64-bit unsigned integer from the current stream and advances the current position of the stream by eight bytes.
    /// </summary>
    /// <returns>A 64-bit unsigned integer read from the current stream.</returns>
    public override ulong ReadUInt64()
    {
        return Endian.Switch(base.ReadUInt64());
    }

    /// <summary>
    /// Reads a field length based on its size.
    /// </summary>
    /// <param name="fieldSize">The field size.</param>
    /// <exception cref="InvalidOperationException"></exception>
    /// <returns>The length of the field length.</returns>
    public uint ReadLength(int fieldSize)
    {
        // Only 1-, 2- and 4-byte length prefixes are supported; wider prefixes go through
        // ReadUInt16 or ReadUInt32 and are therefore big-endian.
        if (fieldSize == 1)
            return ReadByte();

        if (fieldSize == 2)
            return ReadUInt16();

        if (fieldSize == 4)
            return ReadUInt32();

        throw new InvalidOperationException($"Cannot read field size of {fieldSize}");
    }

    /// <summary>
    /// Reads the null terminated string.
    /// </summary>
    /// <param name="maxSize">The max size.</param>
    /// <returns>The string read</returns>
    public string ReadNullTerminatedString(long maxSize)
    {
        // The read stops at the terminator or after maxSize bytes, whichever comes first; a
        // maxSize of 0 or less reads nothing.
        var endOfString = BaseStream.Position + maxSize;

        var listOfBytes = new List<byte>();
        byte readByte = 0xFF;
        while (readByte != 0x0 && BaseStream.Position < endOfString)
        {
            readByte = ReadByte();
            listOfBytes.Add(readByte);
        }

        // The last byte is dropped as the terminator. When the limit is hit without a zero, the
        // last real character is dropped as well. Example: "AB\0" gives "AB".
        return System.Text.Encoding.UTF8.GetString(listOfBytes
            .Take(listOfBytes.Count - 1)
            .ToArray());
    }
}
