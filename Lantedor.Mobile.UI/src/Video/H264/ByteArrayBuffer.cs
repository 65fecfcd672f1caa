namespace Lantedor.Mobile.UI.Video.H264;

/// <summary>
/// Represents a buffer of byte.
/// </summary>
internal sealed class ByteArrayBuffer : IBuffer
{
    /// <summary>
    /// Index in Data where the payload starts. Parameter-set offsets are added to it.
    /// </summary>
    private int _dataOffset;

    /// <summary>
    /// Gets or sets the data.
    /// </summary>
    public byte[] Data { get; set; }

    /// <summary>
    /// Gets or sets the data offset.
    /// </summary>
    public int DataOffset
    {
        get => _dataOffset;
        set
        {
            // An offset equal to the length is allowed, which means an empty remainder. Anything
            // larger throws.
            if (value > Data.Length)
                throw new ArgumentOutOfRangeException(nameof(DataOffset), $"{nameof(DataOffset)} must be smaller than the full {nameof(Data)} length");
            
            _dataOffset = value;
        }
    }

    public ByteArrayBuffer(byte[] data)
    {
        Data = data;
    }
}
