namespace Lantedor.Mobile.UI.Video;

/// <summary>
/// Represents an abstraction layer over platform-specific <see cref="IVideoDecoder"/> factories.
/// </summary>
internal interface IVideoDecoderFactory
{
    /// <summary>
    /// Returns a decoder for the given codec.
    /// </summary>
    internal IVideoDecoder Create(VideoCompression videoCodec);
}
